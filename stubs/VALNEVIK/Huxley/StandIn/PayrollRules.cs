// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The rules payroll set-up records are checked against before they are stored.
    /// </summary>
    public static class PayrollRules
    {
        /// <summary>
        /// A value the record cannot be saved without is empty.
        /// </summary>
        public const int Required = 901;

        /// <summary>
        /// Another record of the same kind already has the name.
        /// </summary>
        public const int DuplicateName = 902;

        /// <summary>
        /// A percentage lies outside 0 to 100.
        /// </summary>
        public const int PercentageOutOfRange = 903;

        /// <summary>
        /// The company is not registered for single touch payroll reporting.
        /// </summary>
        public const int NotRegisteredForStp = 905;

        /// <summary>
        /// The company record has no business number to report under.
        /// </summary>
        public const int CompanyAbnMissing = 906;

        /// <summary>
        /// An employee to report has no tax file number.
        /// </summary>
        public const int EmployeeTaxFileNumberMissing = 907;

        /// <summary>
        /// The hours of a work week lie outside 1 to 168.
        /// </summary>
        public const int HoursOutOfRange = 908;

        /// <summary>
        /// A payroll category needs a name unique among the categories of its kind.
        /// </summary>
        public static IList<IValidationResult> ValidateCategory(IPayrollCategoryBase category, IEnumerable<IPayrollCategoryBase> others)
        {
            var results = new List<IValidationResult>();
            if (string.IsNullOrWhiteSpace(category.Description))
            {
                results.Add(Error(category, nameof(IPayrollCategoryBase.Description), Required));
            }
            else if (others.Any(o => o.Id != category.Id && string.Equals(o.Description?.Trim(), category.Description.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                results.Add(Error(category, nameof(IPayrollCategoryBase.Description), DuplicateName));
            }
            return results;
        }

        /// <summary>
        /// A percentage of 0 to 100. The screens map no property to a record's percentages, so the
        /// finding is about the record as a whole.
        /// </summary>
        public static void Percentage(IList<IValidationResult> results, object record, decimal value)
        {
            if (value < 0m || value > 100m)
            {
                results.Add(Error(record, string.Empty, PercentageOutOfRange));
            }
        }

        public static void RequireText(IList<IValidationResult> results, object record, string propertyName, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                results.Add(Error(record, propertyName, Required));
            }
        }

        public static IValidationResult Error(object record, string propertyName, int code)
        {
            return new ValidationFinding(record, propertyName, Severity.Error, (RuleCode)code);
        }

        public static IValidationResult Warning(object record, string propertyName, int code)
        {
            return new ValidationFinding(record, propertyName, Severity.Warning, (RuleCode)code);
        }
    }
}
