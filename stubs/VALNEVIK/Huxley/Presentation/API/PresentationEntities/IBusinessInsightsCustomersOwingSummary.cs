// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCustomersOwingSummary
    {
        string CustomerName { get; }
        int CustomerDataRecordId { get; }
        string InvoiceNumber { get; }
        DateTime DueDate { get; }
        DateTime DateOccurred { get; }
        decimal Balance { get; }
        int OverdueDays { get; }
        int? InvoiceID { get; }
        decimal? CachedAmount { get; }
        int? AccountId { get; }
    }
}
