// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromInventoryAdjustmentLine : ICashReceiptEventBankDepositLine
    {
        int? InventoryAdjustmentEventId { get; set; }
    }
}
