// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.API.Entities
{
    public interface ICustomer : ICard
    {
        IPaymentDetails PaymentDetails { get; }
        ICustomerSellingDetails SellingDetails { get; }
    }
}
