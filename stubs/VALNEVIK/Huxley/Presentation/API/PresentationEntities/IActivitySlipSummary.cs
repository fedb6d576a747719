// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IActivitySlipSummary : IEntity
    {
        int ProviderCardId { get; }

        string ProviderCardName { get; }

        string Identifier { get; }

        DateTime Date { get; }

        int? CustomerId { get; }

        int ActivityId { get; }

        string ActivityName { get; }

        decimal UnitCount { get; }

        string Notes { get; }

        decimal AdjustmentCount { get; }

        decimal AlreadyBilledCount { get; }

        decimal Rate { get; }

        decimal AdjustmentAmount { get; }

        decimal AlreadyBilledAmount { get; }

        DateTime? StartTime { get; }

        DateTime? EndTime { get; }

        int? JobId { get; }

        string JobIdentifier { get; }

        string CustomerName { get; }

        string CustomerIdentifier { get; }

        decimal? WorkInProgress { get; }

        decimal Actual { get; }

        decimal Billed { get; }

        string Job { get; }

        decimal BillInDollar { get; set; }

        decimal AdjustmentInDollar { get; set; }

        int Tax { get; set; }

        ActivityUnit ActivityUnitType { get; set; }
    }
}
