// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashPaymentEventElectronicPaymentFromPayBillLine : ICashPaymentEventElectronicPaymentLine
    {
        int PayBillEventId { get; set; }
    }
}
