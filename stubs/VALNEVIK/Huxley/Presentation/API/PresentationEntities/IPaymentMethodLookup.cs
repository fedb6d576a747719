// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPaymentMethodLookup : ILookupKey
    {
        PaymentType Type { get; }

        string Description { get; }
    }
}
