// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardAddressSummary : IStreetAddress
    {
        string Phone01 { get; }
        string Phone02 { get; }
        string Phone03 { get; }
        string EmailAddress { get; }
        string WebAddress { get; }
        string ContactName { get; }
    }
}
