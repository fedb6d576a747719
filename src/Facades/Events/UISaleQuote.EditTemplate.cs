using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public partial class UISaleQuote
    {
        /// <summary>
        /// While a template is edited, the record is checked with the ordinary validation only.
        /// </summary>
        private IEnumerable<IValidationResult> GetValidationResultsOnEditTemplateMode(ISaleQuote businessObject, IEnumerable<string> propertyNames)
        {
            return base.GetValidationResults(businessObject, propertyNames, true);
        }
    }
}
