// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    public interface IPurchaseDiscountSummary
    {
        int Id { get; }
        decimal BalanceDue { get; set; }
        decimal BalanceDueForeign { get; set; }
        decimal? CurrencyExchangeRate { get; }
        DateTime DateOccurred { get; }
        decimal DiscountAmount { get; set; }
        decimal DiscountAmountForeign { get; set; }
        DateTime DiscountExpires { get; }
        string EventId { get; }
        string ForeignCurrencyCode { get; }
        int? ForeignCurrencyId { get; }
        bool IsFinanceCharge { get; }
        bool IsForeignPurchase { get; }
        bool IsFromDiscount { get; }
        decimal OriginalBalanceDue { get; }
        PurchaseRegisterType PurchaseType { get; }
        PurchaseRegisterStatus Status { get; }
        string SupplierInvoiceNumber { get; }
    }
}
