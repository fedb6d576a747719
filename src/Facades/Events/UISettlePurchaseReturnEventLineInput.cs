/*
 * Represents one outstanding purchase, read from a discount summary, as an editable row for the
 * applied amount of a purchase return and the discount taken. Amounts live in private fields until
 * InjectNewPurchaseLine supplies a new settle line. After that, each change to the applied amount
 * is written into the line, and SetPaymentLine keeps the line in the parent event's Lines only
 * while the amount being set is nonzero. When the parent event is a foreign payment, foreign
 * amounts are converted to local by dividing by the parent's exchange rate and rounding to two
 * places. InjectParentEvent has to run first, because line injection, TotalOwed and ResetDiscount
 * read the parent without a null check.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Contacts;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.Utilities.Reflection;
    using VALNEVIK.Huxley.UI.Utilities;
    using System;

    public class UISettlePurchaseReturnEventLineInput : UIObject<IPurchaseDiscountSummary>, IUISettlePurchaseReturnEventLine, IUISourcePurchaseObjectDiscountLine
    {
        private UISettlePurchaseReturnEvent _parent;
        /// <summary>
        /// The settle line this row writes into; while it is null, amounts stay only in the fields
        /// of this row.
        /// </summary>
        private ISettlePurchaseReturnEventLineBase _line;
        private decimal _appliedAmount;
        private decimal _appliedAmountForeign;
        /// <summary>
        /// Localised status text, cached on first read.
        /// </summary>
        private string _status;
        private decimal _discountAmountForeign;
        /// <summary>
        /// Cached UI object for the linked invoice or order, built on the first read of
        /// PurchaseObject.
        /// </summary>
        private IUIEntity sale;

        public UISettlePurchaseReturnEventLineInput(IPurchaseDiscountSummary busObj)
            : base(busObj)
        {
        }

        public void InjectParentEvent(UISettlePurchaseReturnEvent parent)
        {
            _parent = parent;
        }

        public void InjectNewPurchaseLine(ISettlePurchaseReturnEventLineBase line)
        {
            // Only a new line on a new parent event is taken; otherwise the row keeps no line and
            // its amounts are written nowhere.
            if (line.IsNew && _parent.IsNew)
            {
                this._line = line;

                // Copies any amount entered before injection into the line. The line joins the
                // parent only if that amount is nonzero, so a zero row adds no empty line.
                this._line.Amount.Value = this.AppliedAmount;

                if (this._line.Amount.Value != 0)
                {
                    _parent.BusinessObject.Lines.Add(this._line);
                }
            }
        }

        public IUIMutableAmount AppliedAmountMutable
        {
            get {
                if (this._line != null)
                {
                    return this.BuildUIObject<IMutableAmount, UIMutableAmount>(_line.Amount);
                }

                return null;
            }
        }

        [MultiCurrencyAmountMapping(typeof(ISettleSaleReturnEventLineBase), "Amount")]
        public decimal AppliedAmount
        {
            get { return this._appliedAmount; }
            set 
            { 
                this._appliedAmount = value;

                // Without a line the value is only stored and announced.
                if (this._line != null)
                {
                    this.AppliedAmountMutable.Value = value;

                    // For a foreign purchase, line membership follows the foreign amount through
                    // the AppliedAmountForeign setter instead.
                    if (!this.IsForeignPayment)
                    {
                        this.SetPaymentLine(this._appliedAmount);
                    }
                }

                OnPropertyChanged(ObjectDescriber.GetName(() => this.AppliedAmount));
            }
        }

        public decimal AppliedAmountForeign
        {
            get { return this._appliedAmountForeign; }
            set 
            { 
                this._appliedAmountForeign = value;

                if (this._line != null)
                {
                    this._line.AmountForeign = this._appliedAmountForeign;

                    this.SetPaymentLine(this._appliedAmountForeign);
                }

               OnPropertyChanged(ObjectDescriber.GetName(() => this.AppliedAmountForeign));

                // Runs last, so the derived local amount passes through the AppliedAmount setter
                // and also updates the line's Amount. It does nothing unless the parent event is a
                // foreign payment.
                this.CalculateAppliedAmountFromForeign();
            }
        }

        /// <summary>
        /// Adds the line to the parent's Lines when the amount is nonzero and removes it when zero.
        /// Contains is checked first, so this method does not add the line twice.
        /// </summary>
        private void SetPaymentLine(decimal appliedAmount)
        {
            if (this._line == null)
            {
                return;
            }

            if (appliedAmount == 0)
            {
                if (_parent.BusinessObject.Lines.Contains(this._line))
                {
                    _parent.BusinessObject.Lines.Remove(this._line);
                }
            }
            else
            {
                if (!_parent.BusinessObject.Lines.Contains(this._line))
                {
                    _parent.BusinessObject.Lines.Add(this._line);
                }
            }
        }

        private void CalculateAppliedAmountFromForeign()
        {
            if (_parent == null || !_parent.IsForeignPayment)
            {
                return;
            }

            // Example: foreign 100 at rate 1.25 gives 80.00, and foreign 10 at rate 3 gives 3.33.
            // A missing rate counts as 1, and a zero foreign amount skips the division.
            this.AppliedAmount = this._appliedAmountForeign == 0 ? 0 : decimal.Round(this._appliedAmountForeign / _parent.CurrencyExchangeRate.GetValueOrDefault(decimal.One), 2, MidpointRounding.AwayFromZero);
        }

        public string Status
        {
            get
            {
                // Computed once; later status changes on the business object are not reflected.
                if (this._status == null)
                {
                    this._status = EnumHelperExtensionMethods.GetLocalisedText(this.BusinessObject.Status, Context.ProductProfile);
                }

                return _status;
            }
        }

        /// <summary>
        /// Set directly for local payments, or derived from DiscountAmountForeign when the parent
        /// is a foreign payment.
        /// </summary>
        public decimal DiscountAmount { get; set; }

        public decimal DiscountAmountForeign
        {
            get { return this._discountAmountForeign; }
            set
            {
                this._discountAmountForeign = value;
                this.CalculateDiscountAmountFromForeign();
            }
        }

        private void CalculateDiscountAmountFromForeign()
        {
            if (_parent == null || !_parent.IsForeignPayment)
            {
                return;
            }

            // Uses the same conversion and rounding as CalculateAppliedAmountFromForeign.
            this.DiscountAmount = this._discountAmountForeign == 0 ? 0 : decimal.Round(this._discountAmountForeign / _parent.CurrencyExchangeRate.GetValueOrDefault(decimal.One), 2, MidpointRounding.AwayFromZero);
        }

        public DateTime? Date
        {
            get { return this.BusinessObject.DateOccurred; }
        }

        public string LinkedPurchaseNumber
        {
            get { return this.BusinessObject.EventId; }
        }

        public string SupplierInvoiceNumber
        {
            get { return this.BusinessObject.SupplierInvoiceNumber; }
        }

        [MultiCurrencyAmountMapping(typeof(ISettleSaleReturnEventLineBase), "Amount")]
        public decimal TotalAppliedValue
        {
            get { return this.AppliedAmount; }
        }

        public decimal TotalAppliedValueForeign
        {
            get { return this.AppliedAmountForeign; }
        }

        public PurchaseRegisterStatus StatusCode
        {
            get
            {
                return this.BusinessObject.Status;
            }
        }

        public decimal TotalOwed
        {
            get
            {
                // For a foreign payment the foreign balance is converted without rounding.
                // Example: balance 200, discount 20 and rate 1.5 give 120. Otherwise the discount
                // is taken straight off BalanceDue.
                return this._parent.IsForeignPayment ? this.TotalOwedForeign / this._parent.CurrencyExchangeRate.GetValueOrDefault(decimal.One) : (this.BusinessObject.BalanceDue - this.DiscountAmount);
            }
        }

        public decimal TotalOwedForeign
        {
            get { return this.BusinessObject.BalanceDueForeign - this.DiscountAmountForeign; }
        }

        public bool IsForeignPayment
        {
            get { return this.BusinessObject.IsForeignPurchase; }
        }

        public int? ForeignCurrencyId
        {
            get { return this.BusinessObject.ForeignCurrencyId; }
        }

        public string ForeignCurrencyCode
        {
            get { return this.BusinessObject.ForeignCurrencyCode; }
        }

        public decimal? CurrencyExchangeRate
        {
            get { return this.BusinessObject.CurrencyExchangeRate; }
        }

        public void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
        }

        public int PurchaseId
        {
            get { return this.BusinessObject.Id; }
        }

        public PurchaseRegisterType LineType
        {
            get { return this.BusinessObject.PurchaseType; }
        }

        public decimal PurchaseAmount
        {
            get { return this.BusinessObject.BalanceDue; }
        }

        public decimal PurchaseAmountForeign
        {
            get { return this.BusinessObject.BalanceDueForeign; }
        }

        public IUIEntity PurchaseObject
        {
            get
            {
                // Built once for invoices and orders; any other purchase type leaves it null, and
                // the lookup runs again on each read.
                if (this.sale == null)
                {
                    if (this.LineType == PurchaseRegisterType.Invoice)
                    {
                        this.sale = this.BuildUIObject<IIntPurchaseEventService, IPurchaseEvent, UIPurchaseEvent>(this.PurchaseId);
                    }

                    if (this.LineType == PurchaseRegisterType.Order)
                    {
                        this.sale = this.BuildUIObject<IIntPurchaseOrderService, IPurchaseOrder, UIPurchaseOrder>(this.PurchaseId);
                    }
                }

                return this.sale;
            }
        }

        public bool DiscountRequired
        {
            get
            {
                // Works in the row's own currency: foreign amounts for a foreign purchase, local
                // amounts otherwise. When no discount is entered, none is required.
                bool isDiscountExists = this.IsForeignPayment ? this.DiscountAmountForeign != 0 : this.DiscountAmount != 0;

                if (!isDiscountExists)
                {
                    return false;
                }

                // A balance that the discount already clears requires the discount.
                bool isDiscountRequired = this.IsForeignPayment ? (this.TotalOwedForeign <= 0) : (this.TotalOwed <= 0);

                if (isDiscountRequired)
                {
                    return true;
                }

                // Otherwise the discount is required only if the applied amount covers the rest.
                // Example: balance 100, discount 5 and applied 95 give owed 95 and a difference of
                // 0, so true; applied 90 gives false.
                return this.IsForeignPayment ? (AppliedAmountForeign - TotalOwedForeign >= 0) : (AppliedAmount - TotalOwed >= 0);
            }
        }

        decimal IUISourcePurchaseObjectDiscountLine.DiscountTaken
        {
            // Reports the discount in the same currency that DiscountRequired uses.
            get { return this.IsForeignPayment ? DiscountAmountForeign : DiscountAmount; }
        }

        public void ResetDiscount()
        {
            // If the discount still equals the summary's offered discount, it is cleared once the
            // offer expired before the parent event's date. The status must be IsPaid or Paid.
            if ((this.IsForeignPayment && this.DiscountAmountForeign == this.BusinessObject.DiscountAmountForeign)
                    || (!this.IsForeignPayment && this.DiscountAmount == this.BusinessObject.DiscountAmount))
            {
                if (this.BusinessObject.Status == PurchaseRegisterStatus.IsPaid || this.BusinessObject.Status == PurchaseRegisterStatus.Paid)
                {
                    if (this.BusinessObject.DiscountExpires < _parent.DateOccurred.Date)
                    {
                        if (this.IsForeignPayment)
                        {
                            this.DiscountAmountForeign = 0;
                        }
                        else
                        {
                            this.DiscountAmount = 0;
                        }
                    }
                }
            }

            else if ((this.IsForeignPayment && this.DiscountAmountForeign == 0) || (!this.IsForeignPayment && this.DiscountAmount == 0))
            {
                // If the discount was cleared, it is restored from the summary while the offer is
                // still valid on the parent's date. Any other value is left unchanged, and when
                // the offered discount is zero the first branch runs instead.
                if (this.BusinessObject.Status == PurchaseRegisterStatus.IsPaid || this.BusinessObject.Status == PurchaseRegisterStatus.Paid)
                {
                    if (this.BusinessObject.DiscountExpires >= _parent.DateOccurred.Date)
                    {
                        if (this.IsForeignPayment)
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
    }
}
