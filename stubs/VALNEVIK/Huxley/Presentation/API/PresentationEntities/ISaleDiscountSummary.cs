// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface ISaleDiscountSummary
    {
        decimal BalanceDue { get; set; }
        decimal BalanceDueForeign { get; }
        string CustomerPurchaseOrderIdentifier { get; }
        DateTime DateOccurred { get; }
        decimal DiscountAmount { get; }
        decimal DiscountAmountForeign { get; }
        DateTime DiscountExpires { get; }
        string EventId { get; }
        string ForeignCurrencyCode { get; }
        int? ForeignCurrencyId { get; }
        int Id { get; }
        bool IsFinanceCharge { get; }
        bool IsForeignSale { get; }
        bool IsFromDiscount { get; }
        decimal OriginalBalanceDue { get; }
        SaleRegisterType SaleType { get; }
        SaleRegisterStatus Status { get; }
        Guid? Uid { get; }
    }
}
