/*
 * Models one editable row of a receive-payment entry, built from a sale discount summary, where
 * the applied and discount amounts are entered. The amounts are held in fields. Once a new payment
 * line is injected, they are also written to it, and the line is added to or removed from the
 * parent payment's Lines as its amount becomes nonzero or zero. For foreign-currency payments, the
 * foreign applied and discount amounts are converted to base amounts by dividing by the parent's
 * exchange rate and rounding to two places. InjectParentEvent has to run before InjectNewSaleLine,
 * TotalDue and ResetDiscount, which dereference the parent.
 */
using System;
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
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{

    public class UIReceivePaymentEventLineInput: UIObject<ISaleDiscountSummary>, IUIReceivePaymentEventLine, IUISourceSaleObjectDiscountLine
    {
        /// <summary>
        /// Owning payment facade; it supplies IsNew, IsForeignPayment, the exchange rate, the
        /// payment date and the Lines list.
        /// </summary>
        private UIReceivePaymentEvent _parent;
        /// <summary>
        /// Set only by InjectNewSaleLine; while it is null, amount changes stay in the fields below
        /// and touch no business line.
        /// </summary>
        private IReceivePaymentEventLineBase _line;
        private decimal _appliedAmount;
        private decimal _appliedAmountForeign;
        private string _status;
        private decimal _discountAmountForeign;

        public UIReceivePaymentEventLineInput(ISaleDiscountSummary busObj)
            : base(busObj)
        {
        }
        
        public void InjectParentEvent(UIReceivePaymentEvent parent)
        {
            _parent = parent;
        }

        public bool IsForeignSale
        {
            get { return BusinessObject.IsForeignSale; }
        }

        /// <summary>
        /// Takes the line only when both it and the parent payment are new; otherwise the call does
        /// nothing and _line keeps its previous value.
        /// </summary>
        public void InjectNewSaleLine(IReceivePaymentEventLineBase line)
        {
            if(line.IsNew && _parent.IsNew)
            {
                _line = line;
                // Amounts entered before the line existed are copied onto it here.
                _line.Amount.Value = AppliedAmount;
                _line.AmountForeign = AppliedAmountForeign;
                _line.Description = LinkedInvoiceNumber;
                // The line joins the parent's Lines only when the amount in the sale's own
                // currency is nonzero. For example, a foreign sale whose AppliedAmountForeign is 0
                // stays out even if AppliedAmount is set.
                if (!(IsForeignSale ? _line.AmountForeign == 0 : _line.Amount.Value == 0))
                {
                    _parent.BusinessObject.Lines.Add(_line);
                }
            }
        }

        public IUIMutableAmount AppliedAmountMutable
        {
            // Null until a line is injected; otherwise wraps the line's Amount.
            get { return _line == null ? null : BuildUIObject<IMutableAmount, UIMutableAmount>(_line.Amount); }
        }

        [MultiCurrencyAmountMapping(typeof(IReceivePaymentEventLineBase), "Amount")] 
        public decimal AppliedAmount
        {
            get { return _appliedAmount; }
            set
            {
                _appliedAmount = value;
                if (_line != null)
                {
                    // Keeps the line amount in step. Lines membership is synced here only for
                    // base-currency sales, because foreign sales decide it from
                    // AppliedAmountForeign in that setter.
                    AppliedAmountMutable.Value = _appliedAmount;

                    if (!IsForeignSale) SetPaymentLine();
                }

                // Raised on every assignment, including those made by the foreign conversion.
                OnPropertyChanged(ObjectDescriber.GetName(() => AppliedAmount));
            }
        }

        /// <summary>
        /// Makes Lines membership follow the amount that counts for the sale's currency: zero
        /// removes the line and nonzero adds it. The Contains checks keep the line from being added
        /// twice or removed when absent.
        /// </summary>
        private void SetPaymentLine()
        {
            if (_line == null) return;

            if ((IsForeignSale ? _appliedAmountForeign : _appliedAmount) == 0)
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
            get { return _appliedAmountForeign; }
            set
            {
                _appliedAmountForeign = value;
                if (_line != null)
                {
                    _line.AmountForeign = _appliedAmountForeign;
                    SetPaymentLine();
                }

                OnPropertyChanged(ObjectDescriber.GetName(() => AppliedAmountForeign));
                // Runs after the foreign notification, so AppliedAmount changes and raises its own
                // notification second. For a foreign payment at rate 1.25, entering 250 gives
                // AppliedAmount 200.00.
                CalculateAppliedAmountFromForeign();
            }
        }

        private void CalculateAppliedAmountFromForeign()
        {
            // Only foreign payments derive base amounts; base-currency payments keep whatever
            // AppliedAmount was set directly.
            if (_parent == null || !_parent.IsForeignPayment) return;

            // A missing rate is treated as 1. Assigning through the property also updates the line
            // and raises the change event.
            AppliedAmount = _appliedAmountForeign == 0 ? 0 : RoundingUtility.Round(_appliedAmountForeign / (_parent.CurrencyExchangeRate ?? 1), 2);
        }

        public string Status
        {
            // The localised text is cached on first read, so later status changes on the summary
            // do not change the text returned.
            get { return _status = _status ?? BusinessObject.Status.GetLocalisedText(Context.ProductProfile); }
        }

        public SaleRegisterStatus StatusCode
        {
            get { return BusinessObject.Status; }
        }

        /// <summary>
        /// Base-currency discount; for foreign payments it is overwritten from
        /// DiscountAmountForeign.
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
            if (_parent == null || !_parent.IsForeignPayment) return;
            
            // Same conversion as the applied amount: a foreign discount of 12 at rate 1.2 gives
            // 10.00.
            DiscountAmount = _discountAmountForeign == 0 ? 0 : RoundingUtility.Round(_discountAmountForeign / (_parent.CurrencyExchangeRate ?? 1), 2);
        }

        public DateTime? Date
        {
            get { return BusinessObject.DateOccurred; }
        }

        public string LinkedInvoiceNumber
        {
            get { return BusinessObject.EventId; }
        }

        public string CustomerPurchaseOrderIdentifier
        {
            get { return BusinessObject.CustomerPurchaseOrderIdentifier; }
        }

        public int? ForeignCurrencyId { get { return BusinessObject.ForeignCurrencyId; } }
        public string ForeignCurrencyCode { get { return BusinessObject.ForeignCurrencyCode; } }


        public void HandleExchangeRateChange(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            // Recomputes the base balance from the foreign balance; for example, 230 at rate 1.15
            // gives 200.00. Clearing the rate restores OriginalBalanceDue.
            BusinessObject.BalanceDue = newExchangeRate == null ? BusinessObject.OriginalBalanceDue : RoundingUtility.Round(BusinessObject.BalanceDueForeign / newExchangeRate.Value, 2);

            // These read the parent's CurrencyExchangeRate rather than the arguments, so they
            // match the new rate only if the parent already holds it.
            CalculateAppliedAmountFromForeign();
            CalculateDiscountAmountFromForeign();
        }

        public decimal? TotalDue
        {
            get
            {
                // For foreign payments it comes from the foreign total: a foreign balance of 500
                // less a discount of 20 is 480, which at rate 1.2 gives 400.00, and a missing rate
                // counts as 1. Otherwise it is BalanceDue minus DiscountAmount.
                return _parent.IsForeignPayment ? 
                        RoundingUtility.Round(TotalDueForeign.GetValueOrDefault() / _parent.CurrencyExchangeRate.GetValueOrDefault(1), 2) : 
                        BusinessObject.BalanceDue - DiscountAmount;
            }
        }

        public decimal? TotalDueForeign
        {
            get
            {
                return DiscountAmountForeign != 0 ? BusinessObject.BalanceDueForeign - DiscountAmountForeign :  BusinessObject.BalanceDueForeign;
            }
        }

        public int SaleId { get { return BusinessObject.Id; } }
        public Guid? SaleUid { get { return BusinessObject.Uid; } }
        public SaleRegisterType LineType { get { return BusinessObject.SaleType; } }

        public decimal? SaleAmount { get { return BusinessObject.BalanceDue; } }
        public decimal SaleAmountForeign { get { return BusinessObject.BalanceDueForeign; } }

        private IUIEntity sale;
        public IUIEntity SaleObject
        {
            get
            {
                // Built once, by line type, through the matching sale service; for any other type
                // it stays null and is tried again on the next read.
                if (sale == null)
                {
                    if (LineType == SaleRegisterType.Event)
                        sale = BuildUIObject<IIntSaleEventService, ISaleEvent, UISaleEvent>(SaleId);
                    if (LineType == SaleRegisterType.Order)
                        sale = BuildUIObject<IIntSaleOrderService, ISaleOrder, UISaleOrder>(SaleId);
                }
                return sale;
            }
        }

        public bool DiscountRequired
        {
            get
            {
                // With no discount in the sale's currency, none is needed.
                if (IsForeignSale ? DiscountAmountForeign == 0 : DiscountAmount == 0) return false;

                // A discount that already brings the due amount to zero or below is needed
                // whatever the applied amount. If TotalDue is null, these nullable comparisons are
                // false and the result falls through to false.
                if ((IsForeignSale ? TotalDueForeign : TotalDue) <= 0) return true;

                // The discount is also needed when the payment covers the discounted total. For
                // example, BalanceDue 100 and DiscountAmount 5 give TotalDue 95; applying 95 or
                // more returns true, and applying 90 returns false.
                if ((IsForeignSale ? AppliedAmountForeign - TotalDueForeign : AppliedAmount - TotalDue) >= 0) return true;
                
                return false;
            }
        }

        /// <summary>
        /// Reports the discount in the sale's own currency through the discount-line interface.
        /// </summary>
        decimal IUISourceSaleObjectDiscountLine.DiscountGiven
        {
            get { return (IsForeignSale ? DiscountAmountForeign : DiscountAmount); }
        }

        public void ResetDiscount()
        {
            // When the row still carries the summary's offered discount on a Complete or Due sale,
            // that discount is dropped once the payment date is after the discount's expiry day.
            // The comparisons use the date parts only.
            if ((IsForeignSale ? DiscountAmountForeign == BusinessObject.DiscountAmountForeign : DiscountAmount == BusinessObject.DiscountAmount) 
                && (BusinessObject.Status == SaleRegisterStatus.Complete || BusinessObject.Status == SaleRegisterStatus.Due))
            {
                if (BusinessObject.DiscountExpires.Date < _parent.DateOccurred.Date)
                {
                    if (IsForeignSale) DiscountAmountForeign = 0;
                    else DiscountAmount = 0;
                }
            }
            else if ((IsForeignSale ? DiscountAmountForeign == 0 : DiscountAmount == 0) 
                && (BusinessObject.Status == SaleRegisterStatus.Complete || BusinessObject.Status == SaleRegisterStatus.Due)
                && BusinessObject.DiscountExpires.Date >= _parent.DateOccurred.Date)
            {
                if (IsForeignSale) DiscountAmountForeign = BusinessObject.DiscountAmountForeign;
                else DiscountAmount = BusinessObject.DiscountAmount;
            }
        }
    }
}
