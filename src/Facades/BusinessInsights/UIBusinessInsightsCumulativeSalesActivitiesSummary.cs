/*
 * Read-only UI wrapper for one cumulative sales activity point. Description and Value are read by
 * casting the wrapped object to IBusinessInsightsGraphableSummary, so an object lacking that
 * interface throws InvalidCastException on access.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.BusinessInsights
{
    public class UIBusinessInsightsCumulativeSalesActivitiesSummary : UIObject<IBusinessInsightsCumulativeSalesSummary>, IBusinessInsightsCumulativeSalesSummary
    {
        public UIBusinessInsightsCumulativeSalesActivitiesSummary(IBusinessInsightsCumulativeSalesSummary summary) : base(summary) { }

        public string Description { get { return ((IBusinessInsightsGraphableSummary)BusinessObject).Description; } }

        public decimal Value { get { return ((IBusinessInsightsGraphableSummary)BusinessObject).Value; } }
    }
}
