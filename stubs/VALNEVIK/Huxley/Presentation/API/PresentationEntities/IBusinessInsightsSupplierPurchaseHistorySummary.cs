// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsSupplierPurchaseHistorySummary
    {
        string SupplierName { get; }
        DateTime? LastPurchaseDate { get; }
        DateTime? LastPayDate { get; }
        int AvgDaysToPay { get; }
        decimal PurchasesCurrentFY { get; }
        decimal PurchasesPreviousFY { get; }
    }
}
