// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPaymentMethodSummary
    {
        int Id { get; }
        string Description { get; }
        int PaymentMethodType { get; }
    }
}
