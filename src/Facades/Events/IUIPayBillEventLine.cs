/*
 * Declares one bill line on a pay-bills screen. Its settable members are the applied and discount
 * amounts, each in local and foreign currency. Its read-only members give purchase, owed, status,
 * account and currency details. Because it extends INotifyPropertyChanged, a bound view can
 * observe changes on the line.
 */
using System;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// This interface let get value from single line on payment UI pane.
    /// </summary>
    public interface IUIPayBillEventLine : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Settable amounts come in local and foreign pairs, and the foreign purchase and owed
        /// figures are nullable.
        /// </summary>
        decimal AppliedAmount { get; set; }
        decimal AppliedAmountForeign { get; set; }
        string Status { get; }
        PurchaseRegisterStatus StatusCode { get; }
        decimal DiscountAmount { get; set; }
        decimal DiscountAmountForeign { get; set; }
        decimal PurchaseAmount { get; }
        Nullable<decimal> PurchaseAmountForeign { get; }
        Nullable<DateTime> Date { get; }
        string LinkedPurchaseNumber { get; }
        string SupplierInvoiceNumber { get; }
        Nullable<decimal> TotalOwed { get; }
        Nullable<decimal> TotalOwedForeign { get; }
        int PurchaseId { get; }
        PurchaseRegisterType LineType { get; }
        Nullable<int> AccountId { get; }
        bool IsForeignPayment { get; }
        Nullable<int> ForeignCurrencyId { get; }
        string ForeignCurrencyCode { get; }
        Nullable<decimal> CurrencyExchangeRate { get; }

        /// <summary>
        /// Takes both the previous and the new rate, either of which may be null, so the line can
        /// respond when the payment's exchange rate changes.
        /// </summary>
        void HandleExchangeRateChange(Nullable<decimal> oldExchangeRate, Nullable<decimal> newExchangeRate);
    }
}
