// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintReceiptsSummary
    {
        int Id { get; }
        string Payor { get; }
        decimal Amount { get; }
        string ReceiptNumber { get; set; }
        DateTime ReceiptDate { get; }
        PrintingReceiptType ReceiptType { get; }
        bool IsBusinessEventAllowChange { get; }
    }
}
