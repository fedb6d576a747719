// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IReconcileTransactionJournalLineSummary
    {
        int JournalLineId { get; }
        int AccountId { get; }
        string Payee { get; }
        string Description { get; }
        decimal Amount { get; }
        decimal AmountForeign { get; }
        bool IsCredit { get; }
        bool Cleared { get; set; }
        IReconcileTransactionJournalParentSummary JournalParent { get; }
    }
}
