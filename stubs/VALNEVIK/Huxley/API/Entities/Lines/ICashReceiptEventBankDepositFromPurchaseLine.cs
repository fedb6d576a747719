// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromPurchaseLine : ICashReceiptEventBankDepositLine
    {
        int? PurchaseEventId { get; set; }
    }
}
