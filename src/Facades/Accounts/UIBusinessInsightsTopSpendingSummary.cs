/*
 * Read-only UI wrapper for one top-spending entry. It passes description, value and the optional
 * account record id through from the business object, which every property dereferences.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsTopSpendingSummary : UIObject<IBusinessInsightsTopSpendingSummary>, IBusinessInsightsTopSpendingSummary
    {
        public UIBusinessInsightsTopSpendingSummary(IBusinessInsightsTopSpendingSummary summary)
            : base(summary)
        { }

        public string Description { get { return BusinessObject.Description; } }
        public decimal Value { get { return BusinessObject.Value; } }
        public int? AccountRecordId { get { return BusinessObject.AccountRecordId; } }
    }
}
