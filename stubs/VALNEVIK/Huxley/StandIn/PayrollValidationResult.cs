// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One finding of the payroll rules about a property of a record.
    /// </summary>
    public class PayrollValidationResult : IValidationResult
    {
        public PayrollValidationResult(object businessObject, string propertyName, Severity severity, int primaryCode)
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

        public int SecondaryCode => 0;
    }
}
