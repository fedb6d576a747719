/*
 * Declares one purchase line on a purchase-return settlement view: settable applied and discount
 * amounts in local and foreign currency, plus read-only purchase, owed and currency details. Here
 * the owed and purchase amounts are non-nullable, and the line also exposes TotalAppliedValue and
 * its foreign counterpart.
 */
using System;

using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// This interface let get value from single line on purchase return settlement view.
    /// </summary>
    public interface IUISettlePurchaseReturnEventLine
    {
        decimal AppliedAmount { get; set; }
        decimal AppliedAmountForeign { get; set; }
        string Status { get; }
        decimal DiscountAmount { get; set; }
        decimal DiscountAmountForeign { get; set; }
        decimal PurchaseAmount { get; }
        decimal PurchaseAmountForeign { get; }
        Nullable<DateTime> Date { get; }
        string LinkedPurchaseNumber { get; }
        decimal TotalOwed { get; }
        decimal TotalOwedForeign { get; }
        int PurchaseId { get; }
        PurchaseRegisterType LineType { get; }
        string SupplierInvoiceNumber { get; }
        decimal TotalAppliedValue { get; }
        decimal TotalAppliedValueForeign { get; }
        PurchaseRegisterStatus StatusCode { get; }
        bool IsForeignPayment { get; }
        int? ForeignCurrencyId { get; }
        string ForeignCurrencyCode { get; }
        decimal? CurrencyExchangeRate { get; }

        /// <summary>
        /// Takes both rates as nullable decimals, matching the nullable CurrencyExchangeRate
        /// exposed above.
        /// </summary>
        void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate);
    }
}
