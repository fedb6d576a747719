// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ILocationLookup : ILookupKey
    {
        string Identifier { get; }

        string Name { get; }

        bool IsVisible { get; }

        bool CanSell { get; }

        bool IsPrimary { get; }

        int? ItemId { get; }

        double? OnHand { get; }
    }
}
