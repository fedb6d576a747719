/*
 * Wraps an aged receivables summary for the UI. All behaviour comes from the generic
 * UIBusinessInsightsGraphableSummary base, and this class adds no members.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsAgedReceivableSummary : UIBusinessInsightsGraphableSummary<IBusinessInsightsAgedReceivableSummary>, IBusinessInsightsAgedReceivableSummary
    {
        public UIBusinessInsightsAgedReceivableSummary(IBusinessInsightsAgedReceivableSummary summary)
            : base(summary)
        {
        }
    }
}
