// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromCashReceiptLine : ICashReceiptEventBankDepositLine
    {
        int? CashReceiptEventId { get; set; }
    }
}
