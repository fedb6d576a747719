// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromPayRefundLine : ICashReceiptEventBankDepositLine
    {
        int? PayRefundEventId { get; set; }
    }
}
