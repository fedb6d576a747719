// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromBuildItemLine : ICashReceiptEventBankDepositLine
    {
        int? BuildItemEventId { get; set; }
    }
}
