// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromCashPaymentLine : ICashReceiptEventBankDepositLine
    {
        int? CashPaymentEventId { get; set; }
    }
}
