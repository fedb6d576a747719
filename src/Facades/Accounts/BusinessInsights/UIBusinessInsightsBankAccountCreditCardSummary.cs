/*
 * Presents an account summary to the UI as read-only properties. Name, type and balance forward to
 * the wrapped business object, and AccountTypeText turns Type into localised text with the
 * Context's product profile on each read.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts.BusinessInsights
{
    public class UIBusinessInsightsBankAccountCreditCardSummary : UIObject<IBusinessInsightsBankAccountCreditCardSummary>, IBusinessInsightsBankAccountCreditCardSummary
    {
        public UIBusinessInsightsBankAccountCreditCardSummary(IBusinessInsightsBankAccountCreditCardSummary summary) : base(summary)
        {
        }

        public string AccountName
        {
            get { return BusinessObject.AccountName; }
        }

        public SubAccountType Type
        {
            get { return BusinessObject.Type; }
        }

        /// <summary>
        /// Null passes through unchanged, so a missing balance stays distinct from a zero balance.
        /// </summary>
        public decimal? CurrentBalance
        {
            get { return BusinessObject.CurrentBalance; }
        }

        public string AccountTypeText
        {
            get
            {
                return Type.GetLocalisedText(Context.ProductProfile);
            }
        }
    }
}
