// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface IPurchasedItem : IAggregateRoot
    {
        string BuyingUnitOfMeasure { get; set; }
        int? BuyTaxCodeId { get; set; }
        double? DefaultReorderQuantity { get; set; }
        decimal LastPurchasedPrice { get; }
        double? NumberItemsPerBuyingUnit { get; set; }
        double? RestockingAlertLevel { get; set; }
        decimal StandardCost { get; set; }
        int? SupplierId { get; set; }
        string SupplierItemNumber { get; set; }
    }
}
