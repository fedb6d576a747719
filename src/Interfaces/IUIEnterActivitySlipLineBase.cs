/*
 * Declares the base fields of an activity slip line as plain values. Customer, job, start time and
 * end time are optional, while the other fields always hold a value.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEnterActivitySlipLineBase
    {
        int ProviderCardId { get; set; }

        string Identifier { get; set; }

        DateTime Date { get; set; }

        /// <summary>
        /// A nullable int here, whereas IUIActivitySlipLine holds a card object for the customer.
        /// </summary>
        int? CustomerId { get; set; }

        int ActivityId { get; set; }

        decimal UnitCount { get; set; }

        string Notes { get; set; }

        decimal AdjustmentCount { get; set; }

        decimal AlreadyBilledCount { get; set; }

        decimal Rate { get; set; }

        decimal AdjustmentAmount { get; set; }

        decimal AlreadyBilledAmount { get; set; }

        DateTime? StartTime { get; set; }

        DateTime? EndTime { get; set; }

        int? JobId { get; set; }
    }
}
