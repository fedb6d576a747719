using System;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The window host: which company file is active, and opening contexts for screens.
    /// </summary>
    public interface IUIViewPresenter
    {
        event EventHandler ActiveCompanyFileChanged;

        IUICompanyFile ActiveCompanyFile { get; }

        IUIProductProfile ProductProfile { get; }

        IUIContext GetNewContext(UIViewType viewType);

        /// <summary>
        /// Shows a wait animation with the text until the returned handle is disposed.
        /// </summary>
        IDisposable CreateWaitAnimation(string text);
    }
}
