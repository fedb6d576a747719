/*
 * Presents a read-only sale register summary row to the UI, passing most values straight through
 * from the wrapped summary. Foreign-currency values appear only when the sale has a foreign
 * currency, and the status and type text are chosen from the sale type. The card members of the
 * sale interface do nothing here, and HasAttachedDocuments is the only writable member.
 */
using System.Diagnostics.CodeAnalysis;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Antipatterns and data mappings.")]
    public class UISaleRegister : UIObject<ISaleRegisterSummary>, IUISalesRegister
    {
        /// <summary>
        /// Injecting on construction means BusinessObject is set before any member reads it.
        /// </summary>
        public UISaleRegister(ISaleRegisterSummary pObj)
        {
            InjectBusinessObject(pObj);
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

        /// <summary>
        /// A sale register always pulls the date from the sale itself.
        /// </summary>
        [BusinessEntityPropertyMapping("DateOccurred")]
        public DateTime DateOccurred
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string EventId
        {
            get { return BusinessObject.EventId; }
        }

        public string CustomerPurchaseOrderIdentifier
        {
            get { return BusinessObject.CustomerPurchaseOrderIdentifier; }
        }

        public string CustomerName
        {
            get { return BusinessObject.CustomerName; }
        }

        public IUIAmount Amount
        {
            // A new summary amount is built on every read from the summary's amount.
            get { return new UISummaryAmount(Context, null, null, BusinessObject.Amount, 0); }
        }

        public decimal? AmountForeign
        {
            // Null for local-currency sales, even if the summary holds a foreign value.
            get { return IsForeignSale ? BusinessObject.AmountForeign : (decimal?)null; }
        }

        public bool IsForeignSale
        {
            get { return BusinessObject.ForeignCurrencyId.HasValue; }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public decimal AmountValue
        {
            get { return Amount.Value; }
        }

        public decimal? GainLossAmount
        {
            get { return BusinessObject.GainLossAmount; }
        }

        public decimal BalanceDue
        {
            get { return BusinessObject.BalanceDue; }
        }

        public decimal? BalanceDueForeign
        {
            get { return IsForeignSale ? BusinessObject.BalanceDueForeign : (decimal?)null; }
        }

        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
        }

        public bool IsForeignCurrency
        {
            get { return ForeignCurrencyId.HasValue; }
        }

        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
        }

        public decimal CreditAmount
        {
            get { return BusinessObject.AppliedAmount; }
        }

        public decimal? CreditAmountForeign
        {
            // For foreign sales a zero applied foreign amount also reads as null, so an empty
            // credit shows blank rather than 0.
            get { return IsForeignSale ? (BusinessObject.AppliedAmountForeign == 0 ? null : BusinessObject.AppliedAmountForeign) : null; }
        }

        public DateTime? DateClosed
        {
            get
            {
                // A closed sale with a zero amount reports its occurrence date as the close date;
                // other sales use the stored DateClosed, which may be null.
                return ((BusinessObject.Status == SaleRegisterStatus.Closed) && (BusinessObject.Amount == 0))
                            ? BusinessObject.DateOccurred
                            : BusinessObject.DateClosed;
            }
        }

        public DateTime? PromisedDate
        {
            get { return BusinessObject.PromisedDate; }
        }

        public string Status
        {
            get
            {
                // Quotes and orders get fixed words; invoices and any other type show the status
                // text localised for the product profile.
                switch (BusinessObject.SaleType)
                {
                    case SaleRegisterType.Quote:
                        return "Quote";
                    case SaleRegisterType.Order:
                        return "Order";
                    case SaleRegisterType.Invoice:
                        return BusinessObject.Status.GetLocalisedText(Context.ProductProfile);
                    default:
                        return BusinessObject.Status.GetLocalisedText(Context.ProductProfile);
                }
            }
        }

        public int? CardId
        {
            get { return BusinessObject.CardId; }
        }

        public string SaleType
        {
            get
            {
                // Unrecognised sale types give an empty string.
                switch (BusinessObject.SaleType)
                {
                    case SaleRegisterType.Invoice:
                        return "Invoice";
                    case SaleRegisterType.Order:
                        return "Order";
                    case SaleRegisterType.Quote:
                        return "Quote";
                    default:
                        return "";
                }
            }
        }

        public SaleRegisterType Type
        {
            get { return BusinessObject.SaleType; }
        }

        public string Memo
        {
            get { return BusinessObject.Memo; }
        }

        public string DefaultMemo
        {
            get { return Memo; }
        }

        public bool CanReverse
        {
            get { return true; }
        }

        public bool IsHistorical
        {
            get { return BusinessObject.IsHistorical; }
        }

        #region IUISaleFinancialBase Members

        /// <summary>
        /// Empty body; a register row carries no card, and Card returns null.
        /// </summary>
        public void SetCardForAddress(UICardLookup card, bool cardChange)
        {
        }

        public UICardLookup Card
        {
            get { return null; }
        }

        #endregion

        public bool HasAttachedDocuments
        {
            // A missing value reads as false.
            get { return BusinessObject.HasAttachedDocuments.GetValueOrDefault(); }
            set { BusinessObject.HasAttachedDocuments = value; }
        }
    }
}
