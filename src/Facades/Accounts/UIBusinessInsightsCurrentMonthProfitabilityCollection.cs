/*
 * Wraps a current-month profitability collection for the UI, returning its actual and budget
 * summary sequences straight from the business object.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsCurrentMonthProfitabilityCollection : UIObject<IBusinessInsightsCurrentMonthProfitabilityCollection>, IBusinessInsightsCurrentMonthProfitabilityCollection
    {
        public UIBusinessInsightsCurrentMonthProfitabilityCollection(IBusinessInsightsCurrentMonthProfitabilityCollection collection) : base(collection)
        { }

        /// <summary>
        /// Items come back as the business summary interface, not wrapped in
        /// UIBusinessInsightsCurrentMonthProfitabilitySummary.
        /// </summary>
        public IEnumerable<IBusinessInsightsCurrentMonthProfitabilitySummary> Actual { get { return BusinessObject.Actual; } }
        public IEnumerable<IBusinessInsightsCurrentMonthProfitabilitySummary> Budget { get { return BusinessObject.Budget; } }
    }
}
