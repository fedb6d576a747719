// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Services.Helpers.ImportExportService
{
    /// <summary>
    /// An export of accounts with their balances at a date.
    /// </summary>
    public interface IExportAccountCriteria : IExportCriteria
    {
        int BalanceAsOfFY { get; set; }

        int BalanceAsOfMonth { get; set; }

        DateTime BalanceAsAt { get; set; }

        ThirteenPeriodOptions ThirteenPeriodOption { get; set; }
    }
}
