// Business-layer stand-in.
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintingChequeSummary
    {
        int Id { get; }
        string ChequeNumber { get; set; }
        DateTime DateOccurred { get; }
        string Payee { get; }
        decimal Amount { get; }
        bool ChequeAlreadyPrinted { get; set; }
        int AccountId { get; }
        PrintingChequeType ChequeType { get; }
    }
}
