// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromSaleLine : ICashReceiptEventBankDepositLine
    {
        int? SaleEventId { get; set; }
    }
}
