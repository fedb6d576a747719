// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Validation
{
    /// <summary>
    /// One finding of a business-layer validation: the object and property it is about, how
    /// severe it is and its code.
    /// </summary>
    public interface IValidationResult
    {
        object BusinessObject { get; }

        string PropertyName { get; }

        Severity Severity { get; }

        int PrimaryCode { get; }

        int SecondaryCode { get; }
    }
}
