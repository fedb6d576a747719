// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ISoldItemLookup : ILookupKey
    {
        int ItemId { get; }

        decimal? BaseSellingPrice { get; }

        CalculateSalesTaxOn CalculateSalesTaxOn { get; }

        int? TaxBasisPriceLevelId { get; }
        bool IsInclusive { get; }
        int? SellTaxCodeId { get; }
    }
}
