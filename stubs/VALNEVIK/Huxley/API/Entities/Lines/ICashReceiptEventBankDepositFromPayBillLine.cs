// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromPayBillLine : ICashReceiptEventBankDepositLine
    {
        int? PayBillEventId { get; set; }
    }
}
