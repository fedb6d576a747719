/*
 * Base facade for settle-sale-return event lines that already exist as business entities. The
 * line's single Amount is shown as a discount when the parent event is a credit from discount, and
 * as an applied amount otherwise. Status, date, invoice and sale columns come from a sale discount
 * summary that subclasses load through SummaryItem. Sale and due amounts are fixed at zero, and
 * the amount setters discard writes. InjectParentEvent must be called before IsDiscount or
 * IsForeignSale can return true.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using System.Collections.Generic;
    using Huxley.API.Core;
    using Huxley.API.Entities;
    using Huxley.API.Entities.Lines;
    using UI.API.Base;
    using UI.Framework.Attributes;
    using UI.Model.Facades.Base;
    using UI.Model.Facades.Common;
    using UI.Utilities;
    using UI.Model.Facades.Sales;
    using Huxley.Utilities;
    using Huxley.API.Services.Entities;
    using Huxley.API.Services.Accounting;

    public class UISettleSaleReturnEventLineBase : UIEntity<ISettleSaleReturnEventLineBase>, IUISettleSaleReturnEventLine
	{
        /// <summary>
        /// Set only through InjectParentEvent. While it is null, IsDiscount and IsForeignSale are
        /// both false.
        /// </summary>
        private UISettleSaleReturnEvent _parent;
        /// <summary>
        /// Protected so that subclasses can cache the summary they load. In this class SummaryItem
        /// returns the field unchanged.
        /// </summary>
        protected ISaleDiscountSummary summary;

        /// <summary>
        ///  Initializes a new instance of the <see cref="UISettleSaleReturnEventLineBase" /> class.
        /// </summary>
        public UISettleSaleReturnEventLineBase()
            : base()
        {
        }

        public UISettleSaleReturnEventLineBase(ISettleSaleReturnEventLineBase businessEvent)
            : base(businessEvent)
        {
        }

        public bool IsForeignSale => _parent != null && _parent.IsForeign;

        [BusinessEntityPropertyMapping("Amount")]
        public IUIMutableAmount AppliedAmountMutable => this.BuildUIObject<IAmount, UIMutableAmount>(this.BusinessObject.Amount);

        [Framework.Attributes.MultiCurrencyAmountMapping("Amount")]
        public decimal AppliedAmount
        {
            // Example: under a discount-credit parent with Amount 50, AppliedAmount is 0 and
            // DiscountAmount is 50. Under any other parent the two swap. The empty setter throws
            // away assigned values.
            get => this.IsDiscount ? decimal.Zero : this.AppliedAmountMutable.Value;
            set { }
        }

        public decimal AppliedAmountForeign
        {
            get => this.IsDiscount ? decimal.Zero : this.BusinessObject.AmountForeign.GetValueOrDefault();
            set { }
        }

        /// <summary>
        /// Saved lines report no sale or due totals. Those figures come from the input facade while
        /// an event is being entered.
        /// </summary>
        public decimal SaleAmount => decimal.Zero;

        public decimal SaleAmountForeign => decimal.Zero;

        public decimal TotalDue => decimal.Zero;

        public decimal TotalDueForeign => decimal.Zero;

        /// <summary>
        /// Like the other summary-backed members, this reads SummaryItem, which subclasses override
        /// to load the summary.
        /// </summary>
        public string Status => this.SummaryItem.Status.GetLocalisedText(this.Context.ProductProfile);

        /// <summary>
        /// Returns null for non-discount lines. DiscountAmount reads it only when IsDiscount is
        /// true, so that null is never dereferenced there.
        /// </summary>
        public IUIMutableAmount DiscountAmountMutable => this.IsDiscount
                                                            ? this.BuildUIObject<IMutableAmount, UIMutableAmount>(this.BusinessObject.Amount)
                                                            : null;
        [Framework.Attributes.MultiCurrencyAmountMapping("Amount")]
        public decimal DiscountAmount
        {
            get => this.IsDiscount ? this.DiscountAmountMutable.Value : decimal.Zero;
            set { }
        }

        public decimal DiscountAmountForeign
        {
            get => this.IsDiscount ? this.BusinessObject.AmountForeign.GetValueOrDefault() : decimal.Zero;
            set { }
        }

        public DateTime? Date => this.SummaryItem.DateOccurred;

        public string LinkedInvoiceNumber => this.SummaryItem.EventId;

        public string CustomerPurchaseOrderIdentifier => this.SummaryItem.CustomerPurchaseOrderIdentifier;

        public SaleRegisterStatus StatusCode => this.SummaryItem.Status;

        public bool IsDiscount => this._parent != null && this._parent.IsCreditFromDiscount();

        public SaleRegisterType LineType => this.SummaryItem.SaleType;

        public int SaleId => this.SummaryItem.Id;

        protected virtual ISaleDiscountSummary SummaryItem => this.summary;

        /// <summary>
        /// Fetched from the context on each access. Subclasses use it to load the summary.
        /// </summary>
        protected IPresentationSalesService PresentationService => this.Context.CreateService<IPresentationSalesService>();

        public void InjectParentEvent(UISettleSaleReturnEvent parent)
        {
            this._parent = parent;
        }
    }
}
