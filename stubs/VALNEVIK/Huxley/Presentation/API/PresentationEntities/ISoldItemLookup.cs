// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ISoldItemLookup : ILookupKey
    {
        int ItemId { get; }

        decimal? BaseSellingPrice { get; }

        CalculateSalesTaxOn CalculateSalesTaxOn { get; }

        int? TaxBasisPriceLevelId { get; }
    }
}
