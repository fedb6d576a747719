/*
 * Declares the base of every screen-facing wrapper, which joins context injection, change notices
 * and validation. A wrapper carries a factory and a validator, reports whether it is dirty, and
 * can mute its change notices.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.Framework.Utilities;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A screen-facing wrapper.
    /// </summary>
    public interface IUIObject : IUIContextInjector, IUIPropertyChanged, IUIValidatable
    {
        IFactory Factory { get; set; }

        bool IsDirty { get; }

        bool SuppressUIPropertyChanged { get; set; }

        void SetValidator(IValidator validator);

        /// <summary>
        /// Nullable, so a wrapper may report no identity.
        /// </summary>
        int? GetIdentity();

        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules();

        void Cleanup();
    }
}
