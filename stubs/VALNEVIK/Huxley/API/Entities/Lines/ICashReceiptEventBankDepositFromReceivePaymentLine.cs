// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromReceivePaymentLine : ICashReceiptEventBankDepositLine
    {
        int? ReceivePaymentEventId { get; set; }
    }
}
