/*
 * Read-only UI wrapper over a cumulative sales forecast collection, exposing its Order, Invoice
 * and CreditNote series; unlike the activities collection it has no Quote series. Each getter
 * returns the wrapped sequence directly.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.BusinessInsights
{
    public class UIBusinessInsightsCumulativeSalesForecastCollection : UIObject<IBusinessInsightsCumulativeSalesForecastCollection>, IBusinessInsightsCumulativeSalesForecastCollection
    {
        public UIBusinessInsightsCumulativeSalesForecastCollection(IBusinessInsightsCumulativeSalesForecastCollection collection) : base(collection) { }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Order { get { return BusinessObject.Order; } }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> Invoice { get { return BusinessObject.Invoice; } }

        public IEnumerable<IBusinessInsightsCumulativeSalesSummary> CreditNote { get { return BusinessObject.CreditNote; } }
    }
}
