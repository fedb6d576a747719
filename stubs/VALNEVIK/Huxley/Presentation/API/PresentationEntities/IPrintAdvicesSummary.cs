// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintAdvicesSummary
    {
        string ChequeNumber { get; }
        DateTime? DateOccurred { get; }
        string Payee { get; }
        decimal Amount { get; }
        bool ChequeAlreadyPrinted { get; }
        decimal? AmountForeign { get; }
        string ForeignCurrencyCode { get; }
    }
}
