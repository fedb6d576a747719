// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashPaymentEventElectronicPaymentFromCashPaymentLine : ICashPaymentEventElectronicPaymentLine
    {
        int CashPaymentEventId { get; set; }
    }
}
