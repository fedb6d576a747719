/*
 * Editable facade over a sale discount summary, used while a settle-sale-return event is being
 * entered. It keeps applied and discount amounts in its own fields and mirrors the applied amount
 * onto a business line, adding that line to the parent event's Lines or removing it.
 * InjectParentEvent has to come first, because InjectNewSaleLine, TotalDue and ResetDiscount
 * dereference the parent. InjectNewSaleLine then attaches the line. Setting a foreign amount
 * converts it to home currency through the parent's exchange rate. TotalDue, DiscountRequired and
 * ResetDiscount are worked out from the summary's balances and the discount fields.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Sales;
    using VALNEVIK.Huxley.UI.Utilities;
    using VALNEVIK.Huxley.Utilities;
    using VALNEVIK.Huxley.Utilities.Reflection;
    using System;
    using System.Collections.Generic;

    public class UISettleSaleReturnEventLineInput :
       UIObject<ISaleDiscountSummary>, IUISettleSaleReturnEventLine, IUISourceSaleObjectDiscountLine
    {
        private UISettleSaleReturnEvent _parent;
        private ISettleSaleReturnEventLineBase _line;
        private decimal _appliedAmount;
        private decimal _appliedAmountForeign;
        private string _status;
        private decimal _discountAmount;
        private decimal _discountAmountForeign;
        private IUIEntity sale;
        /// <summary>
        /// The summary passed in supplies balances, discount terms, status and the sale identity
        /// for this row.
        /// </summary>
        public UISettleSaleReturnEventLineInput(ISaleDiscountSummary busObj)
            : base(busObj)
        {
        }

        public void InjectParentEvent(UISettleSaleReturnEvent parent)
        {
            this._parent = parent;
        }

        /// <summary>
        /// Takes the line only when both the line and the parent are new, and copies the amounts
        /// already entered onto it. The line joins Lines only for a non-zero amount, so zero rows
        /// are not stored. In every other case _line stays null and the setters just keep their
        /// values.
        /// </summary>
        public void InjectNewSaleLine(ISettleSaleReturnEventLineBase line)
        {
            if (line.IsNew && this._parent.IsNew)
            {
                this._line = line;
                this._line.Amount.Value = this.AppliedAmount;
                this._line.AmountForeign = this.AppliedAmountForeign;

                if (this._line.Amount.Value != decimal.Zero)
                {
                    this._parent.BusinessObject.Lines.Add(this._line);
                }
            }
        }

        public bool IsForeignSale => this.BusinessObject.IsForeignSale;

        /// <summary>
        /// Dereferences _line, so the AppliedAmount setter reads it only after checking that _line
        /// is non-null.
        /// </summary>
        public IUIMutableAmount AppliedAmountMutable => this.BuildUIObject<IAmount, UIMutableAmount>(this._line.Amount);

        [MultiCurrencyAmountMapping(typeof(ISettleSaleReturnEventLineBase), "Amount")]
        public decimal AppliedAmount
        {
            get => this._appliedAmount;
            set
            {
                this._appliedAmount = value;
                if (this._line != null)
                {
                    this.AppliedAmountMutable.Value = value;

                    // For foreign sales, Lines membership is driven by the AppliedAmountForeign
                    // setter from the foreign value, not from this converted amount.
                    if (!this.IsForeignSale)
                    {
                        this.SetPaymentLine(this._appliedAmount);
                    }
                }

                this.OnPropertyChanged(ObjectDescriber.GetName(() => this.AppliedAmount));
            }
        }

        public decimal AppliedAmountForeign
        {
            get => this._appliedAmountForeign;
            set
            {
                this._appliedAmountForeign = value;

                if (this._line != null)
                {
                    this._line.AmountForeign = value;
                    // Adds the line to Lines or removes it according to the foreign amount,
                    // whether or not the sale is foreign.
                    this.SetPaymentLine(this._appliedAmountForeign);

                }

                this.OnPropertyChanged(ObjectDescriber.GetName(() => this.AppliedAmountForeign));
                // Runs after the notification. It sets AppliedAmount, which writes _line.Amount
                // and raises its own notification.
                this.CalculateAppliedAmountFromForeign();
            }
        }

        private void CalculateAppliedAmountFromForeign()
        {
            if (this._parent == null || !this._parent.IsForeign)
            {
                return;
            }

            // Example: a foreign amount of 110.00 at a rate of 1.1 gives 100.00, rounded to 2
            // places with midpoints rounded away from zero. A missing rate counts as 1, so the
            // foreign value is copied straight across.
            this.AppliedAmount = this._appliedAmountForeign == decimal.Zero
                                    ? decimal.Zero
                                    : decimal.Round(
                                         this._appliedAmountForeign / this._parent.CurrencyExchangeRate.GetValueOrDefault(decimal.One),
                                          2,
                                          MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Keeps Lines in step with the amount: zero removes the line, and non-zero adds it. The
        /// Contains checks stop the line from being added twice and make removal a no-op when it is
        /// absent.
        /// </summary>
        private void SetPaymentLine(decimal appliedAmount)
        {
            if (this._line == null)
            {
                return;
            }

            if (appliedAmount == decimal.Zero)
            {
                if (this._parent.BusinessObject.Lines.Contains(this._line))
                {

                    this._parent.BusinessObject.Lines.Remove(this._line);
                }
            }
            else
            {
                if (!this._parent.BusinessObject.Lines.Contains(this._line))
                {
                    this._parent.BusinessObject.Lines.Add(this._line);
                }
            }
        }

        public string Status
        {
            get
            {
                // Localised once on first read, then served from the field.
                if (this._status == null)
                {
                    this._status = this.BusinessObject.Status.GetLocalisedText(this.Context.ProductProfile);
                }

                return this._status;
            }
        }

        public decimal DiscountAmount
        {
            get => this._discountAmount;
            // A plain store with no change notification and no recalculation.
            set => this._discountAmount = value;
        }

        public decimal DiscountAmountForeign
        {
            get => this._discountAmountForeign;
            set
            {
                this._discountAmountForeign = value;
                // Converts to DiscountAmount only when the parent is foreign.
                this.CalculateDiscountAmountFromForeign();
            }
        }

        private void CalculateDiscountAmountFromForeign()
        {
            if (this._parent == null || !this._parent.IsForeign)
            {
                return;
            }

            // Example: 55.00 foreign at a rate of 1.1 gives 50.00, rounded to 2 places by
            // RoundingUtility. A missing rate counts as 1.
            this.DiscountAmount = this._discountAmountForeign == decimal.Zero
                                    ? decimal.Zero
                                    : RoundingUtility.Round(this._discountAmountForeign
                                            / this._parent.CurrencyExchangeRate.GetValueOrDefault(decimal.One), 2);
        }

        public DateTime? Date => this.BusinessObject.DateOccurred;

        public string LinkedInvoiceNumber => this.BusinessObject.EventId;

        public string CustomerPurchaseOrderIdentifier => this.BusinessObject.CustomerPurchaseOrderIdentifier;

        public SaleRegisterStatus StatusCode => this.BusinessObject.Status;

        /// <summary>
        /// The foreign branch divides without rounding. For example, a TotalDueForeign of 220 at a
        /// rate of 2 gives 110. The home branch takes the entered discount away from the balance:
        /// 100 − 2 = 98.
        /// </summary>
        public decimal TotalDue => this._parent.IsForeign
                                    ? this.TotalDueForeign / this._parent.CurrencyExchangeRate.GetValueOrDefault(1)
                                    : this.BusinessObject.BalanceDue - this.DiscountAmount;

        /// <summary>
        /// Balance still due in foreign currency after the entered discount.
        /// </summary>
        public decimal TotalDueForeign => this.BusinessObject.BalanceDueForeign - this.DiscountAmountForeign;

        public int SaleId => this.BusinessObject.Id;

        public SaleRegisterType LineType => this.BusinessObject.SaleType;

        public decimal SaleAmount => this.BusinessObject.BalanceDue;

        public decimal SaleAmountForeign => this.BusinessObject.BalanceDueForeign;

        /// <summary>
        /// Built on first read as a sale event or a sale order UI object, based on LineType. For
        /// any other type it stays null, and later reads try again.
        /// </summary>
        public IUIEntity SaleObject
        {
            get
            {
                if (this.sale == null)
                {
                    if (this.LineType == SaleRegisterType.Event)
                    {
                        this.sale = this.BuildUIObject<IIntSaleEventService, ISaleEvent, UISaleEvent>(this.SaleId);
                    }

                    if (this.LineType == SaleRegisterType.Order)
                    {
                        this.sale = this.BuildUIObject<IIntSaleOrderService, ISaleOrder, UISaleOrder>(this.SaleId);
                    }
                }

                return this.sale;
            }
        }

        /// <summary>
        /// False when no discount has been entered. True when the discount clears the balance, or
        /// when the applied amount covers what is left. Example: balance 100, discount 2, TotalDue
        /// 98, applied 98 gives 98 − 98 = 0 ≥ 0, so true. Applied 50 gives false.
        /// </summary>
        public bool DiscountRequired
        {
            get
            {
                if (this.IsForeignSale ? this.DiscountAmountForeign == decimal.Zero : this.DiscountAmount == decimal.Zero)
                {
                    return false;
                }

                if (this.IsForeignSale ? this.TotalDueForeign <= decimal.Zero : this.TotalDue <= decimal.Zero)
                {
                    return true;
                }

                if (this.IsForeignSale ? this.AppliedAmountForeign - this.TotalDueForeign >= decimal.Zero : this.AppliedAmount - this.TotalDue >= decimal.Zero)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reports the discount in the sale's own currency.
        /// </summary>
        decimal IUISourceSaleObjectDiscountLine.DiscountGiven => this.IsForeignSale ? this.DiscountAmountForeign : this.DiscountAmount;

        /// <summary>
        /// When the entered discount still equals the summary's and the sale is invoiced or paid,
        /// the discount is cleared if DiscountExpires is before the parent event's date. When the
        /// entered discount is zero on an invoiced or paid sale whose discount is still valid on
        /// that date, the summary's discount is restored. Example: expiry one day before the event
        /// date clears an untouched discount.
        /// </summary>
        public void ResetDiscount()
        {
            if (this.IsForeignSale ? this.DiscountAmountForeign == this.BusinessObject.DiscountAmountForeign : this.DiscountAmount == this.BusinessObject.DiscountAmount)
            {
                if ((this.BusinessObject.Status == SaleRegisterStatus.Invoiced || this.BusinessObject.Status == SaleRegisterStatus.Paid)
                    && this.BusinessObject.DiscountExpires < this._parent.DateOccurred.Date)
                {
                    if (this.IsForeignSale)
                    {
                        this.DiscountAmountForeign = decimal.Zero;
                    }
                    else
                    {
                        this.DiscountAmount = decimal.Zero;
                    }
                }
            }
            else if (((this.IsForeignSale && this.DiscountAmountForeign == decimal.Zero)
                        || (!this.IsForeignSale && this.DiscountAmount == decimal.Zero))
                    && (this.BusinessObject.Status == SaleRegisterStatus.Invoiced || this.BusinessObject.Status == SaleRegisterStatus.Paid)
                    && this.BusinessObject.DiscountExpires >= this._parent.DateOccurred.Date)
            {
                if (this.IsForeignSale)
                {
                    this.DiscountAmountForeign = this.BusinessObject.DiscountAmountForeign;
                }
                else
                {
                    this.DiscountAmount = this.BusinessObject.DiscountAmount;
                }
            }
        }
    }
}
