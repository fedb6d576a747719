// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardPaymentHistory
    {
        DateTime? LastTransactionDate { get; }

        DateTime? LastPaymentDate { get; }

        int AverageDaysToPay { get; }

        decimal? HighestTransactionAmount { get; }

        decimal? HighestBalance { get; }

        decimal CurrentBalanceValue { get; }
    }
}
