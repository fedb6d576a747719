// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCumulativeSalesActivitiesCollection
    {
        IEnumerable<IBusinessInsightsCumulativeSalesSummary> Quote { get; }
        IEnumerable<IBusinessInsightsCumulativeSalesSummary> Order { get; }
        IEnumerable<IBusinessInsightsCumulativeSalesSummary> Invoice { get; }
        IEnumerable<IBusinessInsightsCumulativeSalesSummary> CreditNote { get; }
    }
}
