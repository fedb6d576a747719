// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPrepareBankDepositSummary
    {
        bool Checked { get; set; }
        ICashReceiptEventBankDepositLine NewDepositLine { get; }
        string EventIdentifier { get; }
        DateTime Date { get; }
        string Memo { get; }
        decimal Amount { get; }
        string PaymentMethod { get; }
    }
}
