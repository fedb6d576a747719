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

        /// <summary>
        /// A further code that refines the primary one; zero when there is none.
        /// </summary>
        int SecondaryCode { get; }

        Severity Severity { get; }
    }
}
