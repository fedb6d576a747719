// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCashPositionEstimateDetailSummary
    {
        int MonthID { get; }
        decimal OpeningCashPosition { get; }
        decimal OutstandingInvoicesDue { get; }
        decimal RecurringIncome { get; }
        decimal EstimatedIncome { get; }
        decimal OutstandingBillsDue { get; }
        decimal RecurringExpenses { get; }
        decimal Payroll { get; }
        decimal EstimatedExpenditure { get; }
        decimal ClosingCashPosition { get; }
    }
}
