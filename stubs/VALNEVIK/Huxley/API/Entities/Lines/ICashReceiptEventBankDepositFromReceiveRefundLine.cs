// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromReceiveRefundLine : ICashReceiptEventBankDepositLine
    {
        int? ReceiveRefundEventId { get; set; }
    }
}
