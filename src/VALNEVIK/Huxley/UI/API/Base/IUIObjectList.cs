using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// A list of wrappers that shares one context and validator with its items and passes on
    /// their change notices.
    /// </summary>
    public interface IUIObjectList : IUIContextInjector, IUIPropertyChanged
    {
        void SetValidator(IValidator validator);

        IEnumerable<IUIBusinessRuleDescriptor> GetObjectRules();
    }
}
