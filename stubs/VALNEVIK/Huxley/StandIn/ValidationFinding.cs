// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A finding of a stand-in service's validation on one property of a record.
    /// </summary>
    public class ValidationFinding : IValidationResult
    {
        public ValidationFinding(object businessObject, string propertyName, Severity severity, RuleCode code)
        {
            BusinessObject = businessObject;
            PropertyName = propertyName;
            Severity = severity;
            PrimaryCode = (int)code;
        }

        public object BusinessObject { get; }

        public string PropertyName { get; }

        public Severity Severity { get; }

        public int PrimaryCode { get; }

        /// <summary>
        /// The stand-in's findings carry no further detail.
        /// </summary>
        public int SecondaryCode => 0;
    }
}
