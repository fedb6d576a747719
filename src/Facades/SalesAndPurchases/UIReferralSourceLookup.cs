/*
 * Row from a referral source lookup list that exposes Description and Id. GetUIEntityFromLookup
 * loads the full UIReferralSource by that Id through the referral source service on its first
 * call.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIReferralSourceLookup : UIObject<IReferralSourceLookup>, IDomainObjectLookup
    {
        private UIReferralSource domainObject;

        public UIReferralSourceLookup(IReferralSourceLookup obj)
            : base(obj)
        {
        }

        #region Properties

        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }
        #endregion

        public override int? GetIdentity()
        {
            return Id;
        }

        public IUIEntity GetUIEntityFromLookup()
        {
            // Cached after the first load, so later calls return the same UIReferralSource rather
            // than querying the service again.
            return domainObject ?? (domainObject = BuildUIObject<IIntReferralSourceService, IReferralSource, UIReferralSource>(BusinessObject.Id));
        }
    }
}
