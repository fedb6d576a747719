// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardLookup : ILookupKey
    {
        string CardName { get; }

        decimal CurrentBalance { get; }
    }
}
