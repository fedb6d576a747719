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
        /// A payroll category needs a name unique among the categories of its kind.
        /// </summary>
        public static IList<IValidationResult> ValidateCategory(IPayrollCategoryBase category, IEnumerable<IPayrollCategoryBase> others)
        {
            var results = new List<IValidationResult>();
            if (string.IsNullOrWhiteSpace(category.Description))
            {
                results.Add(ValidationFinding.Error(category, nameof(IPayrollCategoryBase.Description), RuleCode.Required));
            }
            else if (others.Any(o => o.Id != category.Id && string.Equals(o.Description?.Trim(), category.Description.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                results.Add(ValidationFinding.Error(category, nameof(IPayrollCategoryBase.Description), RuleCode.NotUnique));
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
                results.Add(ValidationFinding.Error(record, string.Empty, RuleCode.PercentageOutOfRange));
            }
        }
    }
}
