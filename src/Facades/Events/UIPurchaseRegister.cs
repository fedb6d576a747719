/*
 * Presents one purchase register summary row, which may be a bill, an order or a quote, as a
 * read-only UI object; the row is injected once, at construction. Most properties pass fields
 * straight through. Others derive values: foreign-currency amounts that depend on a currency id
 * being set, a closing date with a special case, a display status and type text. `Received`
 * follows from the closing date. `HasAttachedDocuments` is the only property that writes back to
 * the summary.
 */
#region

using System;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Model.Facades.Common;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.Domain.LLBLGen;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Utilities;

    public class UIPurchaseRegister : UIObject<Presentation.API.PresentationEntities.IPurchaseRegisterSummary>,
                                  IUIPurchaseRegister
    {
        #region IUIDatedAmount Members

        /// <summary>
        /// Injecting immediately means every property can dereference BusinessObject; this type has
        /// no parameterless constructor.
        /// </summary>
        public UIPurchaseRegister(Presentation.API.PresentationEntities.IPurchaseRegisterSummary pObj)
        {
            InjectBusinessObject(pObj);
        }

        public int Id
        {
            get { return BusinessObject.Id; }
        }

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

        /// <summary>
        /// The supplier invoice number is reported from the same field as
        /// `CustomerPurchaseOrderIdentifier`.
        /// </summary>
        public string SupplierInvoiceNumber => CustomerPurchaseOrderIdentifier;

        public string SupplierName
        {
            get { return BusinessObject.SupplierName; }
        }

        /// <summary>
        /// A new UISummaryAmount is built on every read from the context and the summary's
        /// `Amount`, with zero as its last argument. AmountValue reads through this as well.
        /// </summary>
        public IUIAmount Amount
        {
            get { return new UISummaryAmount(Context, null, null, BusinessObject.Amount, Decimal.Zero); }
        }

        /// <summary>
        /// Foreign values are null unless `ForeignCurrencyId` is set, even if the summary holds a
        /// foreign amount.
        /// </summary>
        public decimal? AmountForeign => IsForeignPurchase ? BusinessObject.AmountForeign : (decimal?)null;

        public bool IsForeignPurchase => BusinessObject.ForeignCurrencyId != null;

        public decimal? AmountDueForeign => IsForeignPurchase ? (decimal?)BusinessObject.BalanceDueForeign : null;
        public decimal? GainLossAmount => BusinessObject.GainLossAmount;

        [MultiCurrencyAmountMapping("Amount")]
        public decimal AmountValue => Amount.Value;

        public decimal BalanceDue
        {
            get { return BusinessObject.BalanceDue; }
        }


        /// <summary>
        /// Unlike AmountDueForeign, this returns the summary's foreign balance whether or not the
        /// purchase is foreign.
        /// </summary>
        public decimal? BalanceDueForeign => (decimal?)BusinessObject.BalanceDueForeign;

        /// <summary>
        /// The debit amount is the summary's applied amount.
        /// </summary>
        public decimal DebitAmount => BusinessObject.AppliedAmount;

        /// <summary>
        /// A closed row whose amount is zero reports its occurrence date as the closing date. For
        /// example, a closed 0.00 bill returns `DateOccurred` even when `DateClosed` is null, which
        /// also makes `Received` true. Every other row returns `DateClosed` as stored.
        /// </summary>
        public DateTime? DateClosed
        {
            get
            {
                return (BusinessObject.Status == Presentation.API.PresentationEntities.PurchaseRegisterStatus.Closed && BusinessObject.Amount == decimal.Zero)
                    ? BusinessObject.DateOccurred
                    : BusinessObject.DateClosed;
            }
        }


        public DateTime? PromisedDate
        {
            get { return BusinessObject.PromisedDate; }
        }


        /// <summary>
        /// Quotes always show "Quote". Orders show "Closed" only when the status is
        /// ClosedOrShipped, and "Order" otherwise.
        /// </summary>
        public string Status
        {
            get
            {
                switch (BusinessObject.PurchaseType)
                {
                    case Presentation.API.PresentationEntities.PurchaseRegisterType.Quote:
                        return "Quote";
                    case Presentation.API.PresentationEntities.PurchaseRegisterType.Order:
                        return BusinessObject.Status == Presentation.API.PresentationEntities.PurchaseRegisterStatus.ClosedOrShipped ? "Closed" : "Order";
                    default:
                        // This branch handles bills and any other type. A bill whose status is
                        // DebitOrOverPaid shows "Debit". Every other case shows the status's
                        // localised text for the context's product profile.
                        return (BusinessObject.PurchaseType == Presentation.API.PresentationEntities.PurchaseRegisterType.Bill && BusinessObject.Status == Presentation.API.PresentationEntities.PurchaseRegisterStatus.DebitOrOverPaid) ? "Debit" : BusinessObject.Status.GetLocalisedText(Context.ProductProfile);
                }
            }
        }

        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
        }

        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
        }

        public int? CardId
        {
            get { return BusinessObject.CardId; }
        }

        /// <summary>
        /// Maps the three known register types to fixed English text; any other value gives an
        /// empty string.
        /// </summary>
        public string PurchaseType
        {
            get
            {
                switch (BusinessObject.PurchaseType)
                {
                    case Presentation.API.PresentationEntities.PurchaseRegisterType.Bill:
                        return "Bill";
                    case Presentation.API.PresentationEntities.PurchaseRegisterType.Order:
                        return "Order";
                    case Presentation.API.PresentationEntities.PurchaseRegisterType.Quote:
                        return "Quote";
                    default:
                        return string.Empty;
                }
            }
        }

        public Presentation.API.PresentationEntities.PurchaseRegisterType Type
        {
            get { return BusinessObject.PurchaseType; }
        }
        #endregion


        public string Memo
        {
            get { return BusinessObject.Memo; }
        }

        public string DefaultMemo
        {
            get { return Memo; }
        }

        /// <summary>
        /// True whenever DateClosed has a value, including the zero-amount closed case, where the
        /// occurrence date is used.
        /// </summary>
        public bool Received => DateClosed.HasValue;

        /// <summary>
        /// Reversal is offered for every register row, whatever its type or status.
        /// </summary>
        public bool CanReverse => true;

        public bool HasAttachedDocuments
        {
            // A missing value in the summary reads as false; the setter writes straight to the
            // summary.
            get => BusinessObject.HasAttachedDocuments.GetValueOrDefault();
            set => BusinessObject.HasAttachedDocuments = value;
        }
    }
}
