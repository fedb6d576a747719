// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.TimeBilling
{
    public interface IActivitySlip : IAggregateRoot
    {
        int ProviderCardId { get; set; }

        int? CustomerId { get; set; }

        int ActivityId { get; set; }

        int? JobId { get; set; }

        decimal Rate { get; set; }

        decimal UnitCount { get; set; }

        string Notes { get; set; }

        string StartStopDescription { get; set; }

        DateTime Date { get; set; }

        decimal AdjustmentCount { get; set; }

        decimal AdjustmentAmount { get; set; }

        decimal AlreadyBilledCount { get; set; }

        decimal AlreadyBilledAmount { get; set; }

        string EventId { get; set; }

        DateTime? StartTime { get; set; }

        DateTime? EndTime { get; set; }

        int? ElapsedTime { get; set; }

        int? HourlySalaryPayrollCategoryId { get; set; }

        decimal PaidToEmployeeAmount { get; set; }
    }
}
