// Business-layer stand-in.
using System.Collections.Generic;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IAgedAnalysis
    {
        string CardName { get; }
        string CardIdentifier { get; }
        int AverageDaysToPay { get; }
        decimal CurrentBalance { get; }
        IEnumerable<IAgedTransactionItem> Transactions { get; }
    }
}
