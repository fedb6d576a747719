/*
 * Wraps an existing settle line of a purchase return for display, deriving read-only figures from
 * the line's business object, from a purchase summary and from the parent settle event. The single
 * Amount on the business object is shown either as an applied amount or as a discount amount. The
 * choice depends on whether the parent event reports a debit from discount, and the other column
 * of each pair reads zero. Purchase details such as date, number, status and type come from
 * SummaryItem, which subclasses override to load on demand. Currency details and the discount
 * choice depend on InjectParentEvent; before it is called they read as false or null.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Contacts;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Utilities;
    using VALNEVIK.Huxley.UI.Framework.Attributes;

    public class UISettlePurchaseReturnEventLineBase : UIEntity<ISettlePurchaseReturnEventLineBase>, IUISettlePurchaseReturnEventLine
    {
        /// <summary>
        /// Holds the purchase summary that SummaryItem returns; this class never assigns it, so
        /// subclasses fill it.
        /// </summary>
        protected IPurchaseDiscountSummary summary;
        /// <summary>
        /// Set only by InjectParentEvent; every member that reads the parent checks it for null
        /// first.
        /// </summary>
        private UISettlePurchaseReturnEvent _parent;

        public UISettlePurchaseReturnEventLineBase()
        {
            
        }

        public UISettlePurchaseReturnEventLineBase(ISettlePurchaseReturnEventLineBase businessEvent) : base(businessEvent)
        {
            
        }

        [BusinessEntityPropertyMapping("Amount")]
        public IUIMutableAmount AppliedAmountMutable
        {
            get
            {
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public decimal AppliedAmount
        {
            // Reads zero when the line counts as a discount, so Amount shows in only one column.
            // Example: Amount 50 under a discount parent gives AppliedAmount 0 and DiscountAmount
            // 50. Assigned values are accepted but have no effect.
            get { return IsDiscount ? 0 : this.AppliedAmountMutable.Value; }
            set { }
        }

        public decimal AppliedAmountForeign
        {
            // AmountForeign is nullable on the business object; a missing value reads as zero.
            get { return IsDiscount ? 0 : this.BusinessObject.AmountForeign.GetValueOrDefault(); }
            set { }
        }

        /// <summary>
        /// A settled line reports no purchase amount or amount owed; these four properties return
        /// zero.
        /// </summary>
        public decimal PurchaseAmount
        {
            get { return 0; }
        }

        public decimal PurchaseAmountForeign
        {
            get { return 0; }
        }

        public decimal TotalOwed
        {
            get { return 0; }
        }

        public decimal TotalOwedForeign
        {
            get { return 0; }
        }

        public string Status
        {
            get
            {
                // Localises the summary's status code using the product profile of the context.
                return EnumHelperExtensionMethods.GetLocalisedText(this.SummaryItem.Status, Context.ProductProfile);
            }
        }

        public IUIMutableAmount DiscountAmountMutable
        {
            get
            {
                // Builds over the same Amount as AppliedAmountMutable; IsDiscount decides which
                // decimal property exposes it.
                return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public decimal DiscountAmount
        {
            get { return IsDiscount ? this.DiscountAmountMutable.Value : 0; }
            set { }
        }

        public decimal DiscountAmountForeign
        {
            get { return IsDiscount ? this.BusinessObject.AmountForeign.GetValueOrDefault(0) : 0; }
            set { }
        }

        public DateTime? Date
        {
            get { return this.SummaryItem.DateOccurred; }
        }

        public string LinkedPurchaseNumber
        {
            get { return this.SummaryItem.EventId; }
        }

        public string SupplierInvoiceNumber
        {
            get { return this.SummaryItem.SupplierInvoiceNumber; }
        }

        /// <summary>
        /// False until a parent is injected, so a line without a parent shows its amount as
        /// applied.
        /// </summary>
        public bool IsDiscount
        { get { return _parent != null && _parent.IsDebitFromDiscount(); } }

        public PurchaseRegisterType LineType
        {
            get { return this.SummaryItem.PurchaseType; }
        }

        public int PurchaseId
        {
            get { return this.SummaryItem.Id; }
        }

        /// <summary>
        /// The base version returns the field as stored; the subclasses override it to fetch and
        /// cache the summary for their linked purchase.
        /// </summary>
        protected virtual IPurchaseDiscountSummary SummaryItem
        {
            get { return this.summary; }
        }

        protected IPresentationPurchasesService PresentationService
        {
            // The service is requested from the context each time this property is read.
            get { return this.Context.CreateService<IPresentationPurchasesService>(false); }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public virtual decimal TotalAppliedValue
        {
            // Picks whichever amount is not forced to zero, so here this equals the line's Amount
            // value.
            get { return IsDiscount ? this.DiscountAmount : this.AppliedAmount; }
        }

        public virtual decimal TotalAppliedValueForeign
        {
            get { return IsDiscount ? this.DiscountAmountForeign : this.AppliedAmountForeign; }
        }

        public PurchaseRegisterStatus StatusCode
        {
            get
            {
                return this.SummaryItem.Status;
            }
        }

        public bool IsForeignPayment
        {
            get { return _parent != null && this._parent.IsForeignPayment; }
        }

        public int? ForeignCurrencyId
        {
            get { return _parent != null ? this._parent.ForeignCurrencyId : null; }
        }

        public string ForeignCurrencyCode
        {
            get { return _parent != null ? this._parent.ForeignCurrencyCode : null; }
        }

        public decimal? CurrencyExchangeRate
        {
            get
            {
                return _parent != null ? this._parent.CurrencyExchangeRate : null;
            }
        }

        public void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate)
        { }

        /// <summary>
        /// Until this runs, IsDiscount and the currency properties return only their defaults.
        /// </summary>
        public void InjectParentEvent(UISettlePurchaseReturnEvent parent)
        {
            this._parent = parent;
        }
    }
}
