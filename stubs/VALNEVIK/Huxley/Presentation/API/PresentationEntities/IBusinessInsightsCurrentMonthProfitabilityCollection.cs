// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCurrentMonthProfitabilityCollection
    {
        IEnumerable<IBusinessInsightsCurrentMonthProfitabilitySummary> Actual { get; }
        IEnumerable<IBusinessInsightsCurrentMonthProfitabilitySummary> Budget { get; }
    }
}
