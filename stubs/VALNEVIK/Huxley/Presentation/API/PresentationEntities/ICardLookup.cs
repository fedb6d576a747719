// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ICardLookup : ILookupKey
    {
        string CardName { get; }

        decimal CurrentBalance { get; }

        string Identifier { get; }

        CardType Type { get; }

        string Name { get; }

        string Name2 { get; }

        string CompanyName { get; }

        bool IsIndividual { get; }

        bool IsVisible { get; }

        int? ForeignCurrencyId { get; }
    }
}
