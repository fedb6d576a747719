// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IAccountingProperties : IAggregateRoot, IRowVersion
    {
        DateTime ConvertDate { get; }

        /// <summary>
        /// The first day of the current financial year.
        /// </summary>
        DateTime StartOfFinancialYear { get; }
        int CurrentFiscalYear { get; }
        int LastFiscalMonth { get; }
        int NumberPeriods { get; }
        DateTime? LastRolloverDate { get; }
    }
}
