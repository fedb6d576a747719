/*
 * Presents one per-type account graph entry to the UI. Type and Value are read live from the
 * wrapped business object on every access. Description is a settable value held only on this
 * wrapper and is not passed to the business object.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts.BusinessInsights
{
    public class UIBusinessInsightsAccountGraphByTypeSummary : UIObject<IBusinessInsightsAccountGraphByTypeSummary>, IBusinessInsightsAccountGraphByTypeSummary
    {
        public UIBusinessInsightsAccountGraphByTypeSummary(IBusinessInsightsAccountGraphByTypeSummary summary) : base(summary)
        {
        }

        public SubAccountType Type
        {
            get { return BusinessObject.Type; }
        }

        public string Description { get; set; }

        public decimal Value
        {
            get { return BusinessObject.Value; }
        }
    }
}
