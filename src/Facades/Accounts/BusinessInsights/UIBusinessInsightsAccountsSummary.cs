/*
 * Exposes one row of an accounts-by-type summary to the UI as read-only properties that forward to
 * the wrapped business object. TypeText and AccountTypeText both localise Type with the Context's
 * product profile, so they return the same text. That text is worked out again on every read
 * rather than cached.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts.BusinessInsights
{
    public class UIBusinessInsightsAccountsSummary : UIObject<IBusinessInsightsAccountsByTypeSummary>, IBusinessInsightsAccountsByTypeSummary
    {
        public UIBusinessInsightsAccountsSummary(IBusinessInsightsAccountsByTypeSummary summary)
            : base(summary)
        {
        }

        public string AccountNumber 
        {
            get { return BusinessObject.AccountNumber; }
        }

        public string AccountName
        {
            get { return BusinessObject.AccountName; }
        }

        public SubAccountType Type
        {
            get { return BusinessObject.Type; }
        }

        public string TypeText
        {
            get { return Type.GetLocalisedText(Context.ProductProfile); }
        }

        /// <summary>
        /// Nullable, so a row can carry no balance at all; null is passed through unchanged rather
        /// than shown as zero.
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
