// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPurchasedItemLookup : ILookupKey
    {
        int ItemId { get; }

        int? BuyTaxCodeId { get; }

        decimal StandardCost { get; }

        decimal LastPurchasedPrice { get; }
    }
}
