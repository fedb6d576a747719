// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardLookup : ILookupKey
    {
        string CardName { get; }

        decimal CurrentBalance { get; }
        CardType Type { get; }
    }
}
