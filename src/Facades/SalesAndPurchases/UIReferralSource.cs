/*
 * Editable UI wrapper for a referral source entity, with Description read and written straight
 * through to the IReferralSource, plus a UI list type built from a sequence of referral sources.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIReferralSource : UIEntity<IReferralSource>
    {
        public UIReferralSource(IReferralSource referralSource)
            : base(referralSource)
        {
        }

        #region Properties
        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
            set
            {
                BusinessObject.Description = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// List of UIReferralSource wrappers; the parameterless constructor gives a list with no source
    /// sequence.
    /// </summary>
    public class UIReferralSourceList : UIEntityList<UIReferralSource, IReferralSource>
    {
        public UIReferralSourceList() { }

        public UIReferralSourceList(IEnumerable<IReferralSource> referralSourceList)
            : base(referralSourceList)
        {
        }
    }
}
