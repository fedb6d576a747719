// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ISoldItem : IAggregateRoot
    {
        decimal? BaseSellingPrice { get; set; }
        CalculateSalesTaxOn CalcSalesTaxOn { get; set; }
        bool IsInclusive { get; set; }
        double? NumberItemsPerSellingUnit { get; set; }
        IList<ISoldItemPriceMatrixLine> PriceMatrix { get; }
        string SellingUnitOfMeasure { get; set; }
        int? SellTaxCodeId { get; set; }
        int? TaxBasisPriceLevelId { get; set; }
    }
}
