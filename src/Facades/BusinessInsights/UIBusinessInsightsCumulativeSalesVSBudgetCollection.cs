/*
 * Read-only UI wrapper pairing the Budget and Actual cumulative sales series of the wrapped
 * collection. Both getters return the wrapped sequences directly, unchanged and uncopied by this
 * class.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.BusinessInsights
{
    public class UIBusinessInsightsCumulativeSalesVSBudgetCollection : UIObject<IBusinessInsightsCumulativeSalesVSBudgetCollection>, IBusinessInsightsCumulativeSalesVSBudgetCollection
    {
        public UIBusinessInsightsCumulativeSalesVSBudgetCollection(IBusinessInsightsCumulativeSalesVSBudgetCollection collection) : base(collection) { }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Budget { get { return BusinessObject.Budget; } }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Actual { get { return BusinessObject.Actual; } }
    }
}
