// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Entities
{
    public enum CalculateSalesTaxOn
    {
        None,
        ItemsSelling,
        PriceLevel,
        TaxInclusive,
        // The sale, order and quote lines read the tax basis the item screen sets under these names.
        TaxBasisPriceLevel = PriceLevel,
        SellingPrice = ItemsSelling,
        OtherBasePrice = PriceLevel,
        Basisitempricelevel = PriceLevel,
        BaseSellingPrice = ItemsSelling,
        BasePrice = ItemsSelling,
        ActualPrice = None,
    }
}
