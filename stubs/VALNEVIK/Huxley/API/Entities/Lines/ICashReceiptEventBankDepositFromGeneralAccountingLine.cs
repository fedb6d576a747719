// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashReceiptEventBankDepositFromGeneralAccountingLine : ICashReceiptEventBankDepositLine
    {
        int? GeneralAccountingEventId { get; set; }
    }
}
