/*
 * Declares one sale line on a receive-payments screen, with settable applied and discount amounts
 * in local and foreign currency and read-only sale, due and currency details. Unlike the pay-bills
 * line it does not extend INotifyPropertyChanged. SaleAmount is nullable while SaleAmountForeign
 * is not.
 */
using System;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// This interface let get value from single line on payment UI pane.
    /// </summary>
    public interface IUIReceivePaymentEventLine
    {
        decimal AppliedAmount { get; set; }
        decimal AppliedAmountForeign { get; set; }
        string Status { get; }
        SaleRegisterStatus StatusCode { get; }
        decimal DiscountAmount { get; set; }
        decimal DiscountAmountForeign { get; set; }
        Nullable<decimal> SaleAmount { get; }
        decimal SaleAmountForeign { get; }
        Nullable<DateTime> Date { get; }
        string LinkedInvoiceNumber { get; }
        Nullable<decimal> TotalDue { get; }
        Nullable<decimal> TotalDueForeign { get; }
        int SaleId { get; }
        SaleRegisterType LineType { get; }
        string CustomerPurchaseOrderIdentifier { get; }
        Nullable<int> ForeignCurrencyId { get; }
        string ForeignCurrencyCode { get; }

        /// <summary>
        /// Takes the old and new exchange rate, each nullable, so the line can respond to a rate
        /// change.
        /// </summary>
        void HandleExchangeRateChange(Nullable<decimal> oldExchangeRate, Nullable<decimal> newExchangeRate);
    }
}
