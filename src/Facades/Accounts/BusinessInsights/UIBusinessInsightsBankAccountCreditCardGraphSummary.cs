/*
 * Plain pair of a description and a value, set from the constructor arguments. It wraps no
 * business object, so both properties are simple stored values that callers can also overwrite.
 */
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts.BusinessInsights
{
    public class UIBusinessInsightsBankAccountCreditCardGraphSummary
    {
        public UIBusinessInsightsBankAccountCreditCardGraphSummary(string description, decimal value)
        {
            Description = description;
            Value = value;
        }

        public string Description { get; set; }

        public decimal Value { get; set; }
    }
}
