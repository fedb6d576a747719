// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CalculateSalesTaxOn
    {
        None,
        ItemsSelling,
        PriceLevel,
        TaxInclusive,
        TaxBasisPriceLevel,
        SellingPrice,
        OtherBasePrice,
        Basisitempricelevel,
        BaseSellingPrice,
        BasePrice,
        ActualPrice,
    }
}
