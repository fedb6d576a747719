// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The validation results the banking services hand back, and their codes.
    /// </summary>
    public static class BankingValidation
    {
        public const int RequiredFieldMissing = 1001;

        public const int LedgerAccountAlreadyLinked = 1002;

        public const int SameAccountOnBothSides = 1004;

        public const int AmountMustBePositive = 1005;

        public const int NothingSelected = 1006;

        public const int StatementDateBeforeTransaction = 1007;

        public static IValidationResult Error(object businessObject, string propertyName, int code)
        {
            return Result(businessObject, propertyName, Severity.Error, code);
        }

        public static IValidationResult Warning(object businessObject, string propertyName, int code)
        {
            return Result(businessObject, propertyName, Severity.Warning, code);
        }

        private static IValidationResult Result(object businessObject, string propertyName, Severity severity, int code)
        {
            return new ValidationFinding(businessObject, propertyName, severity, (RuleCode)code);
        }
    }
}
