// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCumulativePLCollection
    {
        IEnumerable<IBusinessInsightsCumulativePLSummary> Income { get; }
        IEnumerable<IBusinessInsightsCumulativePLSummary> Profit { get; }
        IEnumerable<IBusinessInsightsCumulativePLSummary> Expenses { get; }
    }
}
