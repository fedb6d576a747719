// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IAgedTransactionItem
    {
        int RecordId { get; }
        string Number { get; }
        DateTime DateOccurred { get; }
        string CurrencyCode { get; }
        decimal? CurrencyRate { get; }
        decimal Period1 { get; }
        decimal? Period1Foreign { get; }
        decimal Period2 { get; }
        decimal? Period2Foreign { get; }
        decimal Period3 { get; }
        decimal? Period3Foreign { get; }
        decimal Period4 { get; }
        decimal? Period4Foreign { get; }
        DateTime? DueDate { get; }
        decimal BalanceDue { get; }
    }
}
