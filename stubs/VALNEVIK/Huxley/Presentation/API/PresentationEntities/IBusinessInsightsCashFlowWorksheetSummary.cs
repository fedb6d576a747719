// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IBusinessInsightsCashFlowWorksheetSummary
    {
        DateTime Date { get; set; }
        string Description { get; set; }
        decimal? Amount { get; set; }
        decimal? CashAvailable { get; set; }
        DateTime DueDate { get; set; }
        decimal? MoneyIn { get; set; }
        decimal? MoneyOut { get; set; }
    }
}
