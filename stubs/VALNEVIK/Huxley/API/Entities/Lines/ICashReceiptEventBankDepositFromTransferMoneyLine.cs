// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromTransferMoneyLine : ICashReceiptEventBankDepositLine
    {
        int? TransferMoneyEventId { get; set; }
    }
}
