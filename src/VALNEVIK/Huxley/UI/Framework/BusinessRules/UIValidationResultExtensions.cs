using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.BusinessRules
{
    public static class UIValidationResultExtensions
    {
        /// <summary>
        /// Adds the results of a full validation of one business object, each reported against the
        /// wrapper type and property it maps to; results nothing maps to are left out.
        /// </summary>
        public static void AddFullObjectIValidationResultsToUIValidationResults(IUIContext context, IEnumerable<IValidationResult> results, List<IUIValidationResult> uiResults)
        {
            if (results == null || uiResults == null)
                return;

            bool conversionIssue;
            uiResults.AddRange(ConvertResults(results, context, out conversionIssue));
        }

        private static IEnumerable<IUIValidationResult> ConvertResults(IEnumerable<IValidationResult> results, IUIContext context, out bool conversionIssue)
        {
            return VALNEVIK.Huxley.UI.Model.Facades.Base.ModelUtils.ConvertIResultToUIResult(results, context, out conversionIssue);
        }
    }
}
