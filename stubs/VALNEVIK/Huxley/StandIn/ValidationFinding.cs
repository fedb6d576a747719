// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A finding of a stand-in service's validation on one property of a record.
    /// </summary>
    public class ValidationFinding : IValidationResult
    {
        /// <summary>
        /// A required value is missing.
        /// </summary>
        public const int Required = 1;

        /// <summary>
        /// The value is already used by another record.
        /// </summary>
        public const int Duplicate = 2;

        /// <summary>
        /// The value does not refer to a record that can be used here.
        /// </summary>
        public const int NotValid = 3;

        /// <summary>
        /// The amounts of a transaction do not balance.
        /// </summary>
        public const int OutOfBalance = 4;

        public ValidationFinding(object businessObject, string propertyName, Severity severity, int primaryCode)
        {
            BusinessObject = businessObject;
            PropertyName = propertyName;
            Severity = severity;
            PrimaryCode = primaryCode;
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
