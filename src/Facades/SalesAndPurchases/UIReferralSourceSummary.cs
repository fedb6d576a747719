/*
 * Read-only UI wrapper over a referral source summary, exposing only its Id and Description as
 * read from the ICommentSummary-like IReferralSourceSummary on each access.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIReferralSourceSummary : UIObject<IReferralSourceSummary>
    {
        public UIReferralSourceSummary(IReferralSourceSummary summary)
            : base(summary)
        {
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
        }
    }
}
