/*
 * Read-only UI wrapper over a cumulative sales activities collection, exposing its Quote, Order,
 * Invoice and CreditNote series. Each getter returns the wrapped object's sequence directly, so
 * callers read exactly what it holds, null included.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.BusinessInsights
{
    public class UIBusinessInsightsCumulativeSalesActivitiesCollection : UIObject<IBusinessInsightsCumulativeSalesActivitiesCollection>, IBusinessInsightsCumulativeSalesActivitiesCollection
    {
        public UIBusinessInsightsCumulativeSalesActivitiesCollection(IBusinessInsightsCumulativeSalesActivitiesCollection collection) : base(collection) { }

        /// <summary>
        /// Items stay as summary interfaces; they are not wrapped in UI objects here.
        /// </summary>
        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Quote { get { return BusinessObject.Quote; } }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Order { get { return BusinessObject.Order; } }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Invoice { get { return BusinessObject.Invoice; } }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> CreditNote { get { return BusinessObject.CreditNote; } }
    }
}
