using System;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ICommandCenterContext : IUIContext
    {
        /// <summary>
        /// Occurs when [preference changed].
        /// </summary>
        event EventHandler PreferenceChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        bool IsDisposed { get; }

        /// <summary>
        /// Creates the service of the requested type; it must be a class that implements
        /// IServiceBase.
        /// </summary>
        TService InitializeService<TService>() where TService : class, IServiceBase;
    }
}
