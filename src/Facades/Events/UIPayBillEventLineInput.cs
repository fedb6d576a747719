/*
 * Wraps one purchase discount summary as an editable line of a bill-payment event, and keeps a
 * payment line on the parent event in step with the amounts the user enters. InjectParentEvent has
 * to run before InjectNewPurchaseLine and before several members that read _parent without a null
 * check. For a foreign-currency parent, setting a foreign amount derives the local amount by
 * dividing by the parent's exchange rate, and discounts follow the same path. The payment line is
 * added to or removed from the parent's Lines as its amount moves between zero and non-zero.
 */
using System;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.IAPI.Constants;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Events;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIPayBillEventLineInput : UIObject<IPurchaseDiscountSummary>, IUIPayBillEventLine, IUISourcePurchaseObjectDiscountLine
    {
        /// <summary>
        /// Stays null until InjectParentEvent runs; TotalOwed, DiscountRequired, ResetDiscount and
        /// InjectNewPurchaseLine dereference it directly.
        /// </summary>
        private IUIPayBillEvent _parent;
        /// <summary>
        /// Stays null unless a new line arrives while the parent is also new; while null, the
        /// amount setters only store values and raise change notifications.
        /// </summary>
        private IPayBillEventLineBase _line;
        private decimal _appliedAmount;
        private decimal _amountForeign;
        /// <summary>
        /// Localised status text, filled on first read and not refreshed afterwards.
        /// </summary>
        private string _status;
        private decimal _discountAmountForeign;
        /// <summary>
        /// Built on first read of PurchaseObject; for line types other than Service and OrderItem
        /// it stays null, so every read tries again and returns null.
        /// </summary>
        private IUIEntity _sale;

        public UIPayBillEventLineInput(IPurchaseDiscountSummary busObj) : base(busObj) { }

        public void InjectParentEvent(IUIPayBillEvent parent)
        {
            _parent = parent;
        }

        public void InjectNewPurchaseLine(IPayBillEventLineBase line)
        {
            // A line that is not new, or arrives when the parent is not new, is ignored and the
            // current _line is kept.
            if (line.IsNew && _parent.IsNew)
            {
                _line = line;

                // Copies amounts the user may already have entered, so a line injected late still
                // carries them; the description becomes the purchase's event id.
                _line.Amount.Value = AppliedAmount;
                _line.AmountForeign = AppliedAmountForeign;
                _line.Description = LinkedPurchaseNumber;
                //external financial service might not save the ones we do not inject.
                //so better to inject the payment line only if needed
                //considering the user might change his/her mind (and affect payment/payment line by going back and forth multiple times)
                //we need to inject whenever an assignment to amount is done. 
                if (_line.Amount.Value != 0 || _line.AmountForeign != 0)
                {
                    _parent.BusinessObject.Lines.Add(_line);
                }

            }
        }

        public IUIMutableAmount AppliedAmountMutable
        {
            // Each read wraps the line's Amount in a new UI object; returns null before a line is
            // attached.
            get { return _line == null ? null : this.BuildUIObject<IMutableAmount, UIMutableAmount>(_line.Amount); }
        }

        [MultiCurrencyAmountMapping(typeof(IPayBillEventLineBase), "Amount")]
        public decimal AppliedAmount
        {
            get { return _appliedAmount;}
            set
            {
                // decimal.Round with no mode rounds half to even, so 10.125 becomes 10.12, while
                // the foreign conversions below round half away from zero.
                _appliedAmount = decimal.Round(value, 2);
                if (_line != null)
                {
                    AppliedAmountMutable.Value = _appliedAmount;

                    // The flag comes from the purchase summary, not from the parent; for foreign
                    // purchases, whether the line is present is decided by the foreign amount
                    // setter instead.
                    if (!IsForeignPayment)
                    {
                        SetPaymentLine(_appliedAmount);
                    }
                }
                OnPropertyChanged(ObjectDescriber.GetName(() => AppliedAmount));
            }
        }

        private void SetPaymentLine(decimal appliedAmount)
        {
            // Keeps the invariant that the parent's Lines contain _line exactly when the amount is
            // non-zero; the Contains checks stop the line from being added twice when the amount
            // changes between two non-zero values.
            if (_line == null) return;

            if (appliedAmount == 0)
            {
                if (_parent.BusinessObject.Lines.Contains(_line))
                    _parent.BusinessObject.Lines.Remove(_line);
            }
            else
            {
                if (!_parent.BusinessObject.Lines.Contains(_line))
                    _parent.BusinessObject.Lines.Add(_line);
            }
        }

        public decimal AppliedAmountForeign
        {
            get{ return _amountForeign; }
            set
            {
                // Stored unrounded, unlike AppliedAmount.
                _amountForeign = value;
                if (_line != null)
                {
                    _line.AmountForeign = _amountForeign;
                    SetPaymentLine(_amountForeign);
                }
                OnPropertyChanged(ObjectDescriber.GetName(() => AppliedAmountForeign));
                // Runs after the notification, so for a foreign parent, observers see the foreign
                // change first and then AppliedAmount being overwritten.
                CalculateAppliedAmountFromForeign();
            }
        }

        private void CalculateAppliedAmountFromForeign()
        {
            // Local payments keep AppliedAmount as typed; only a foreign parent derives it.
            if (_parent == null || !_parent.IsForeignPayment) return;

            // A missing rate counts as 1; for example, 150 foreign at rate 1.2 gives 125.00, and
            // 100 at rate 3 gives 33.33.
            AppliedAmount = _amountForeign == 0
                                ? 0
                                : decimal.Round(_amountForeign/(_parent.CurrencyExchangeRate ?? 1), 2,
                                                MidpointRounding.AwayFromZero);
        }
   
        public int? AccountId
        {
			get { return _line == null ? null : _line.AccountId; }
			set
			{
				if (_line != null)
					_line.AccountId = value;
			}
        }
 
        public string Status
        {
            get { return _status ?? (_status = BusinessObject.Status.GetLocalisedText(Context.ProductProfile)); }
        }

        public PurchaseRegisterStatus StatusCode
        {
            get { return BusinessObject.Status; }
        }

        /// <summary>
        /// Set directly for local payments, and derived from DiscountAmountForeign when the parent
        /// is foreign.
        /// </summary>
        public decimal DiscountAmount { get; set; }

        public decimal DiscountAmountForeign
        {
            get { return _discountAmountForeign; }
            set
            {
                _discountAmountForeign = value;
                CalculateDiscountAmountFromForeign();
            }      
        }
        
        private void CalculateDiscountAmountFromForeign()
        {
            if (_parent==null||!_parent.IsForeignPayment)return;

            // Same conversion as CalculateAppliedAmountFromForeign; for example, a foreign
            // discount of 12.50 at rate 1.25 gives 10.00.
            DiscountAmount = _discountAmountForeign == 0
                                ? 0
                                : decimal.Round(_discountAmountForeign / _parent.CurrencyExchangeRate.GetValueOrDefault(1), 2,
                                                MidpointRounding.AwayFromZero);
        }

        public DateTime? Date
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string LinkedPurchaseNumber
        {
            get { return BusinessObject.EventId; }
        }

        public string SupplierInvoiceNumber
        {
            get { return BusinessObject.SupplierInvoiceNumber; }
        }

        public decimal? TotalOwed
        {
            get
            {
                // The foreign result is not rounded; for example, a foreign balance of 110 less a
                // discount of 10 at rate 1.25 gives 80, while a local payment uses BalanceDue
                // minus DiscountAmount.
                return _parent.IsForeignPayment ? (decimal?)(TotalOwedForeign/(_parent.CurrencyExchangeRate ?? 1)) : BusinessObject.BalanceDue - DiscountAmount;
            }
        }

        public decimal? TotalOwedForeign
        {
            get
            {
                return BusinessObject.BalanceDueForeign - DiscountAmountForeign;
            }
        }

        public bool IsForeignPayment { get { return BusinessObject.IsForeignPurchase; } }

        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
        }

        public string ForeignCurrencyCode
        {
            get { return BusinessObject.ForeignCurrencyCode; }
        }

        public decimal? CurrencyExchangeRate
        {
            get { return BusinessObject.CurrencyExchangeRate; }
        }

        public void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            // With no new rate the original local balance comes back; otherwise the local balance
            // is recomputed from the foreign one, so 200 at rate 1.6 gives 125.00. The applied and
            // discount amounts are then derived again, which only has an effect for a foreign
            // parent.
            BusinessObject.BalanceDue = !newExchangeRate.HasValue ? BusinessObject.OriginalBalanceDue : decimal.Round(BusinessObject.BalanceDueForeign / newExchangeRate.Value, 2, MidpointRounding.AwayFromZero);

            CalculateAppliedAmountFromForeign();
            CalculateDiscountAmountFromForeign();
        }

        public int PurchaseId
        {
            get { return BusinessObject.Id; }
        }

        public PurchaseRegisterType LineType
        {
            get { return BusinessObject.PurchaseType; }
        }

        public decimal PurchaseAmount
        {
            get { return BusinessObject.BalanceDue; }
        }

        public decimal? PurchaseAmountForeign
        {
            get { return BusinessObject.BalanceDueForeign; }
        }

        public IUIEntity PurchaseObject
        {
            get
            {
                if (_sale == null)
                {
                    // The cache is only filled for these two purchase types, each built by id
                    // through its own service.
                    if (LineType == PurchaseRegisterType.Service)
                    {
                        _sale = this.BuildUIObject<IIntPurchaseEventService, IPurchaseEvent, UIPurchaseEvent>(PurchaseId);
                    }

                    if (LineType == PurchaseRegisterType.OrderItem)
                    {
                        _sale = this.BuildUIObject<IIntPurchaseOrderService, IPurchaseOrder, UIPurchaseOrder>(PurchaseId);
                    }
                }
                return _sale;
            }
        }

        public bool DiscountRequired
        {
            get
            {
                //discount is not required if we don't have any discount applying or
                //if the payment has become 0 from a negative balance
                if (_parent.IsForeignPayment ? DiscountAmountForeign == 0 : DiscountAmount == 0)
                    return false;

                // Uses the parent's foreign flag throughout; with owed 90, applying 90 requires
                // the discount and applying 80 does not, and an owed amount of zero or less always
                // requires it.
                var totalOwed = _parent.IsForeignPayment ? TotalOwedForeign : TotalOwed;

                if ((totalOwed <= 0))
                    return true;

                return ((_parent.IsForeignPayment ? AppliedAmountForeign : AppliedAmount) - totalOwed >= 0);
            }
        }

        /// <summary>
        /// Unlike DiscountRequired, this chooses between foreign and local using the purchase's own
        /// IsForeignPurchase flag.
        /// </summary>
        decimal IUISourcePurchaseObjectDiscountLine.DiscountTaken
        {
            get
            {
                return IsForeignPayment ? DiscountAmountForeign : DiscountAmount;
            }
        }

        public void ResetDiscount()
        {
            //auto inserted discount
            if ((IsForeignPayment ? DiscountAmountForeign == BusinessObject.DiscountAmountForeign : DiscountAmount == BusinessObject.DiscountAmount))
            {
                // A discount equal to the summary's offered amount is treated as auto-inserted;
                // for active or partially paid purchases it is cleared when it expired before the
                // payment date, and in both cases the method returns without reaching the reapply
                // block.
                if ((BusinessObject.Status == PurchaseRegisterStatus.Active ||
                     BusinessObject.Status == PurchaseRegisterStatus.PartiallyPaid))
                {
                    //discount expired and not fully paid
                    if (BusinessObject.DiscountExpires < _parent.DateOccurred.Date)
                    {
                        if (IsForeignPayment)
                            DiscountAmountForeign = 0;
                        else
                            DiscountAmount = 0;
                        return;
                    }
                    return;
                }
            }

            //discount not inserted: possibilities are
            // - brand new payment
            // - newly added discount
            // - modified trans discount date scenario
            if ((IsForeignPayment ? DiscountAmountForeign == 0 : DiscountAmount == 0))
            {
                // && binds tighter than ||, so the non-zero balance test only applies to
                // PartiallyPaid; an Active purchase always qualifies.
                if ((BusinessObject.Status == PurchaseRegisterStatus.Active ||
                      BusinessObject.Status == PurchaseRegisterStatus.PartiallyPaid && BusinessObject.BalanceDue != 0))
                {
                    //reapply even if not fully paid previously
                    if (BusinessObject.DiscountExpires >= _parent.DateOccurred.Date)
                    {
                        if (IsForeignPayment)
                            DiscountAmountForeign = BusinessObject.DiscountAmountForeign;
                        else
                            DiscountAmount = BusinessObject.DiscountAmount;
                    }
                }
            }
        }
    }
}
