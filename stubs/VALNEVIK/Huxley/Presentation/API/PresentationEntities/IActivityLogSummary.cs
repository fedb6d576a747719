// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IActivityLogSummary : IEntity
    {
        int? CustomerId { get; }

        DateTime? ActivitySlipDate { get; }

        int ActivityId { get; }

        string ActivityName { get; }

        string CustomerName { get; }

        decimal UnitCount { get; }

        DateTime? StartTime { get; }

        DateTime? EndTime { get; }

        string Notes { get; }

        string Identifier { get; }

        decimal AdjustmentCount { get; }

        decimal AlreadyBilledCount { get; }

        bool IsActivityChargeable { get; }
    }
}
