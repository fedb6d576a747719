using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// One validation finding on a property of a wrapper.
    /// </summary>
    public interface IUIValidationResult
    {
        string PropertyName { get; }

        IUIValidatable UIObject { get; }

        /// <summary>
        /// Zero when the property passed.
        /// </summary>
        int PrimaryCode { get; }

        Severity Severity { get; }
    }
}
