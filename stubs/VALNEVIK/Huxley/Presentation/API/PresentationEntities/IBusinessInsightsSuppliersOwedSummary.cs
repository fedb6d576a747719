// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsSuppliersOwedSummary
    {
        int SupplierDataRecordId { get; }
        string SupplierName { get; }
        string InvoiceNumber { get; }
        DateTime DueDate { get; }
        DateTime DateOccurred { get; }
        decimal Balance { get; }
        int OverdueDays { get; }
        int? BillID { get; }
        decimal? CachedAmount { get; }
        int? AccountId { get; }
    }
}
