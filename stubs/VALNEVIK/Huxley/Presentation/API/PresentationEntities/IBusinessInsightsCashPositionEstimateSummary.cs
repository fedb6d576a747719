// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCashPositionEstimateSummary : IBusinessInsightsGraphableSummary
    {
        IEnumerable<IBusinessInsightsCashPositionEstimateSummary> RecurringIncome { get; }
        IEnumerable<IBusinessInsightsCashPositionEstimateSummary> OutstandingInvoiceDue { get; }
        IEnumerable<IBusinessInsightsCashPositionEstimateSummary> EstimatedPayroll { get; }
        IEnumerable<IBusinessInsightsCashPositionEstimateSummary> RecurringExpenses { get; }
        IEnumerable<IBusinessInsightsCashPositionEstimateSummary> OutstandingBillsDue { get; }
        IEnumerable<IBusinessInsightsCashPositionEstimateSummary> NetCash { get; }
    }
}
