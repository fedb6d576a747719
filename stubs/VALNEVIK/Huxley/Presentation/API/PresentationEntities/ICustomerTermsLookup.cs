// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICustomerTermsLookup : ILookupKey
    {
        ITerm Term { get; }
    }
}
