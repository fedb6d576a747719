// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISupplier : ICard
    {
        ISupplierBuyingDetails BuyingDetails { get; }
        ISupplierPaymentDetails PaymentDetails { get; }
        IPaymentDetails RefundDetails { get; }
    }
}
