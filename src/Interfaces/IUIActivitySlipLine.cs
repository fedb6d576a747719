/*
 * Declares one activity slip line. It holds the provider card, identifier, date, customer,
 * activity, unit count, notes, adjustment and already-billed counts, rate, adjustment and
 * already-billed amounts, optional start and end times, and job.
 */
using System;

using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIActivitySlipLine
    {        
        int ProviderCardId { get; set; }

        string Identifier { get; set; }
        
        DateTime Date { get; set; }
        
        /// <summary>
        /// CustomerId and JobId hold card and job objects rather than numeric ids, unlike
        /// IUIEnterActivitySlipLineBase.
        /// </summary>
        UICard CustomerId { get; set; }
        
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

        UIJob JobId { get; set; }
    }
}
