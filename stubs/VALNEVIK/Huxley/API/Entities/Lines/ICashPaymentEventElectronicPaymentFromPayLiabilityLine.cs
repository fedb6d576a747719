// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities.Lines
{
    public interface ICashPaymentEventElectronicPaymentFromPayLiabilityLine : ICashPaymentEventElectronicPaymentLine
    {
        int PayLiabilityEventId { get; set; }
    }
}
