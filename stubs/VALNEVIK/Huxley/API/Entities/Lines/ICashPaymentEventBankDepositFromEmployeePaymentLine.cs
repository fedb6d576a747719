// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashPaymentEventBankDepositFromEmployeePaymentLine : ICashReceiptEventBankDepositLine
    {
        int? EmployeePaymentEventId { get; set; }
    }
}
