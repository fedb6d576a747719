// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IReconcileTransactionJournalParentSummary
    {
        string EventIdentifier { get; }
        int? BusinessEventId { get; }
        DateTime DateOccurred { get; }
    }
}
