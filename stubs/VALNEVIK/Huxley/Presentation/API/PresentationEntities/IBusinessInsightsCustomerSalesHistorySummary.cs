// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCustomerSalesHistorySummary
    {
        string CustomerName { get; }
        DateTime? LastSaleDate { get; }
        DateTime? LastPayDate { get; }
        int AvgDaysToPay { get; }
        decimal SalesCurrentFY { get; }
        decimal SalesPreviousFY { get; }
    }
}
