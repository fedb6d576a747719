// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrintReceiptsEmailSummary
    {
        int Id { get; }
        Guid Uid { get; }
        string ReceiptNumber { get; }
        DateTime ReceiptDate { get; }
        string Payor { get; }
        decimal Amount { get; }
        int CardId { get; }
        string EmailAddress1 { get; }
        string EmailAddress2 { get; }
        string EmailAddress3 { get; }
        string EmailAddress4 { get; }
        string EmailAddress5 { get; }
        PrintingReceiptType ReceiptType { get; }
    }
}
