// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsPendingSalesSummary
    {
        int Id { get; }
        int CardId { get; }
        string Type { get; }
        string CustomerName { get; }
        DateTime? SalesDate { get; }
        string InvNo { get; }
        decimal Amount { get; }
    }
}
