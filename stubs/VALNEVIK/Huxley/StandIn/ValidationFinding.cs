// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A finding of a stand-in service's validation on one property of a record.
    /// </summary>
    public class ValidationFinding : IValidationResult
    {
        private ValidationFinding(object businessObject, string propertyName, Severity severity, RuleCode code)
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

        /// <summary>
        /// A finding that stops a save.
        /// </summary>
        public static IValidationResult Error(object businessObject, string propertyName, RuleCode code)
        {
            return new ValidationFinding(businessObject, propertyName, Severity.Error, code);
        }

        /// <summary>
        /// A finding the caller may go on past.
        /// </summary>
        public static IValidationResult Warning(object businessObject, string propertyName, RuleCode code)
        {
            return new ValidationFinding(businessObject, propertyName, Severity.Warning, code);
        }

        /// <summary>
        /// A text the record cannot be saved without is empty.
        /// </summary>
        public static void RequireText(IList<IValidationResult> results, object businessObject, string propertyName, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                results.Add(Error(businessObject, propertyName, RuleCode.Required));
            }
        }
    }
}
