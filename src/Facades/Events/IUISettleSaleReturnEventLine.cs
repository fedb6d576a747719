/*
 * Declares one sale line on a sale-return settlement view, with settable applied and discount
 * amounts in local and foreign currency and read-only sale, due and status details. It has no
 * exchange-rate handler, and IsForeignSale is its only currency flag.
 */
using System;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public interface IUISettleSaleReturnEventLine
    {
        decimal AppliedAmount { get; set; }
        decimal AppliedAmountForeign { get; set; }
        string Status { get; }
        decimal DiscountAmount { get; set; }
        decimal DiscountAmountForeign { get; set; }
        decimal SaleAmount { get; }
        decimal SaleAmountForeign { get; }
        Nullable<DateTime> Date { get; }
        string LinkedInvoiceNumber { get; }
        decimal TotalDue { get; }
        decimal TotalDueForeign { get; }
        int SaleId { get; }
        SaleRegisterType LineType { get; }
        string CustomerPurchaseOrderIdentifier { get; }
        SaleRegisterStatus StatusCode { get; }
        bool IsForeignSale { get; }
    }
}
