// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ISoldItemPriceMatrixLineLookup : ILookupKey
    {
        int SoldItemId { get; }

        double Quantity { get; }

        int PriceLevelId { get; }

        decimal PriceForQuantity { get; }
    }
}
