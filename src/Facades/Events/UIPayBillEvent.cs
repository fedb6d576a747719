/*
 * UI model for a pay-bill event. It wraps the business object and exposes bindable payment lines,
 * amounts and card-address helpers to the screen. Lines are built lazily from the helper and
 * cached in a binding list. Several triggers drop that cache and clear the business object's
 * lines: changing the card, calling RefreshLines, or a change notification that hits a cached
 * purchase. Amounts are kept in local and foreign currency, and the local value is derived by
 * dividing by the exchange rate. The finance charge line is added to or removed from the business
 * lines as its amount becomes nonzero or zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using VALNEVIK.Huxley.API.Base;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using static VALNEVIK.Huxley.UI.Resources.Languages;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Adapts an IPayBillEvent for binding and keeps its Lines collection consistent with the UI
    /// line list, the finance charge and the closed-lines toggle.
    /// </summary>
    public class UIPayBillEvent : UIBaseTransferEvent, IUIPayBillEvent, IUIObject<IPayBillEvent>, IUICardAdressHelper
    {
        #region Constants & Fields

        /// <summary>
        /// Key of the BusinessObject.Properties entry that stores the
        /// group-with-electronic-payments flag.
        /// </summary>
        private const string GroupWithElectronicPaymentsPropertyKey = "GroupWithElectronicPayments";

        /// <summary>
        /// Callback invoked after IncludeClosedLines takes a new value, whether or not lines were
        /// added or removed.
        /// </summary>
        public Action IncludeClosedLinesChanged;
        private bool _includeClosed;
        private decimal _financeChargeAmount;
        private decimal _financeChargeAmountForeign;
        private decimal _amountPaid;
        private decimal _amountPaidForeign;
        /// <summary>
        /// Cached purchase summaries for the current card; RequireReset checks them to see whether
        /// a change notification concerns this event, and card changes set them back to null.
        /// </summary>
        private IEnumerable<IPurchaseDiscountSummary> _openPurchases;
        private IEnumerable<IPurchaseDiscountSummary> _closedPurchases;
        private readonly IUIPayBillEventHelper _helper;
        /// <summary>
        /// Lazily built list backing Lines; null means it is rebuilt from the helper on the next
        /// read of Lines.
        /// </summary>
        private BindingList<IUIPayBillEventLine> _lines;
        private decimal _gainOrLossAmount;
        private ISupplierBuyingDetailsLookup _supplierBuyingDetails;

        /// <summary>
        /// Cached default account ids, looked up once from Context.DefaultAccounts on first use.
        /// </summary>
        private int? _tradeCreditorsId;
        private int? _depositsTakenAccountId;

        #endregion

        #region Constructors

        /// <summary>
        /// Public entry point that supplies the default helper; the internal overload lets a
        /// different helper build the lines.
        /// </summary>
        public UIPayBillEvent(IPayBillEvent busObj) : this(busObj, new UIPayBillEventHelper())
        {
        }

        internal UIPayBillEvent(IPayBillEvent businessObject, IUIPayBillEventHelper helper)
            : base(businessObject)
        {
            _helper = helper;
        }

        #endregion

        #region Public Properties

        public new IPayBillEvent BusinessObject
        {
            get { return base.BusinessObject as IPayBillEvent; }
        }

        /// <summary>
        /// For a foreign-currency account this reads the foreign balance, otherwise the local one;
        /// with no account it is zero.
        /// </summary>
        public decimal Balance
        {
            get
            {
                if (AccountLookup != null)
                {
                    if (!AccountLookup.ForeignCurrencyId.HasValue)
                    {
                        return AccountLookup.CurrentBalance;
                    }
                    return AccountLookup.CurrentBalanceForeign;
                }

                return decimal.Zero;
            }
        }

        public IPayBillToPurchaseEventLine FinanceChargeLine { get; set; }

        /// <summary>
        /// Only new events count discounts; a saved event always reports zero.
        /// </summary>
        public int NumberOfDiscounts
        {
            get
            {
                if (IsNew)
                {
                    return Lines.OfType<IUISourcePurchaseObjectDiscountLine>().Count(x => x.DiscountRequired);
                }
                return 0;
            }
        }

        /// <summary>
        /// A line counts as overpaid when applied exceeds owed in the event's currency, e.g. owed
        /// 100 and applied 120 gives -20, which is counted.
        /// </summary>
        public int NumberOfOverpayments
        {
            get
            {
                if (IsNew)
                {
                    return Lines.Count(
                        x =>
                        {
                            var total = IsForeignPayment ? x.TotalOwedForeign : x.TotalOwed;
                            var applied = IsForeignPayment ? x.AppliedAmountForeign : x.AppliedAmount;

                            var result = total - applied;

                            return result < decimal.Zero;
                        });
                }
                return 0;
            }
        }

        [BusinessEntityPropertyMapping("UseGroupWithElectronicPayments")]
        public bool? UseGroupWithElectronicPayments
        {
            get
            {
                // A missing key yields null, which GroupWithElectronicPayments then reads as
                // false.
                return BusinessObject.Properties.ContainsKey(GroupWithElectronicPaymentsPropertyKey) ? BusinessObject.Properties[GroupWithElectronicPaymentsPropertyKey].ToBool() : (bool?) null;
            }
            set
            {
                // Null is stored as false, so once set the key is always present with a definite
                // value.
                var propertyObject = new PropertyObject(value.HasValue && value.Value);
                if (BusinessObject.Properties.ContainsKey(GroupWithElectronicPaymentsPropertyKey))
                {
                    BusinessObject.Properties[GroupWithElectronicPaymentsPropertyKey] = propertyObject;
                }
                else
                {
                    BusinessObject.Properties.Add(GroupWithElectronicPaymentsPropertyKey, propertyObject);
                }

                // Raises change notices for both the Properties bag and this property so bindings
                // on either refresh.
                InvokeUIPropertyChanged(nameof(Properties));

                OnPropertyChanged(ObjectDescriber.GetName(() => UseGroupWithElectronicPayments));
            }
        }

        [DependsOn("UseGroupWithElectronicPayments")]
        public bool GroupWithElectronicPayments
        {
            get { return UseGroupWithElectronicPayments ?? false; }
            set { UseGroupWithElectronicPayments = value; }
        }

        public int NumberOfOrderPayments
        {
            get
            {
                if (IsNew)
                {
                    // Counts only order-type input lines that have a nonzero applied amount.
                    return Lines.OfType<UIPayBillEventLineInput>().Count(x => x.LineType == PurchaseRegisterType.Order && x.AppliedAmount != decimal.Zero);
                }
                return 0;
            }
        }

        /// <summary>
        /// Sets the account on order lines only if the line list has already been built; it does
        /// not force Lines to load.
        /// </summary>
        public void SetOrderLinesAccount(int? accountid)
        {
            if (IsNew && !IsReversal)
            {
                if (_lines != null)
                {
                    foreach (var line in _lines.OfType<UIPayBillEventLineInput>())
                    {
                        if(line.LineType == PurchaseRegisterType.Order)
                            line.AccountId = accountid;
                    }
                }
            }
        }

        /// <summary>
        /// Turning this on fetches closed purchases for the card and appends one input line per
        /// purchase, oldest first. Turning it off removes closed-status lines from both the UI list
        /// and the business lines. The flag is stored even when the event is saved or a reversal,
        /// where no lines change.
        /// </summary>
        public bool IncludeClosedLines
        {
            get { return _includeClosed; }
            set
            {
                if (_includeClosed != value)
                {
                    if (IsNew && !IsReversal)
                    {
                        if (value)
                        {
                            if (BusinessObject.CardId.HasValue)
                            {
                                // With no card the previously cached closed purchases, if any, are
                                // used unchanged.
                                _closedPurchases = PresenationService.GetPurchaseClosedDiscount(BusinessObject.CardId.Value);
                            }

                            if (_closedPurchases != null)
                            {
                                foreach (var discount in _closedPurchases.OrderBy(x => x.DateOccurred))
                                {
                                    // Each closed purchase gets a UI input line plus a new
                                    // business line tied to its purchase id and posted to the
                                    // trade-creditors default account.
                                    var uiInput = BuildUIObject<IPurchaseDiscountSummary, UIPayBillEventLineInput>(discount);
                                    uiInput.InjectParentEvent(this);

                                    var purchaseLine = PayBillEventService.GetNewEventLine();
                                    purchaseLine.PurchaseEventId = discount.Id;
                                    purchaseLine.AccountId = GetTradeCreditorsAccountId();
                                    uiInput.InjectNewPurchaseLine(purchaseLine);
                                    Lines.Add(uiInput);
                                }
                            }
                        }
                        else
                        {
                            // Walks backwards so RemoveAt does not shift the positions still to be
                            // visited; reading Lines.Count first also guarantees _lines is built.
                            for (var i = Lines.Count - 1; i >= 0; i--)
                            {
                                if (_lines[i].Status == Enum_PurchaseRegisterStatus_CloseBill)
                                {
                                    var linePurchaseId = _lines[i].PurchaseId;
                                    // The matching business line is found by purchase id, and is
                                    // removed only when one exists.
                                    var lineToBeRemoved = BusinessObject.Lines.OfType<IPayBillToPurchaseEventLine>().FirstOrDefault(x => x.PurchaseEventId == linePurchaseId);
                                    if(lineToBeRemoved != null)
                                        BusinessObject.Lines.Remove(lineToBeRemoved);
                                    _lines.RemoveAt(i);
                                }
                            }
                        }
                    }

                    _includeClosed = value;

                    if (IncludeClosedLinesChanged != null)
                    {
                        IncludeClosedLinesChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Only lines in the event's currency that are still not paid or part paid are revalued,
        /// after which the local paid amount and finance charge are recalculated from their foreign
        /// values.
        /// </summary>
        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {
            foreach (var uiLine in Lines.Where(a => string.Equals(a.ForeignCurrencyCode, ForeignCurrencyCode) && (a.StatusCode == PurchaseRegisterStatus.NotPaid || a.StatusCode == PurchaseRegisterStatus.PartPaid)))
            {
                uiLine.HandleExchangeRateChange(oldExchangeRate, newExchangeRate);
            }
            CalculateAmountPaidFromForeign();
            CalculateFinanceChargeFromForeign();

        }

        [MultiCurrencyAmountMapping(typeof (IUIPayBillEventLine), "Amount")]
        [DependsOn("Lines")]
        public decimal TotalApplied
        {
            get
            {
                // Lines whose purchase id is zero contribute nothing to the applied total.
                return Lines.Sum(x => x.PurchaseId != 0 ? x.AppliedAmount : decimal.Zero);
            }
        }
        public decimal TotalAppliedForeign
        {
            get { return Lines.Sum(x => x.PurchaseId != 0 ? x.AppliedAmountForeign : decimal.Zero); }
        }

        public IUIMutableAmount FinanceChargeMutable
        {
            get
            {
                // Builds a new wrapper around the finance charge line's amount on every read, or
                // null when there is no finance charge line.
                return FinanceChargeLine != null ? BuildUIObject<IMutableAmount, UIMutableAmount>(FinanceChargeLine.Amount) : null;
            }
        }

        [MultiCurrencyAmountMapping(typeof(IPayBillToPurchaseEventLine), "Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public decimal FinanceCharge
        {
            get { return _financeChargeAmount; }
            // Writes the amount to the finance charge line, then keeps that line in the business
            // lines only while the amount is nonzero. The backing field is updated even when no
            // line exists.
            set
            {
                if (FinanceChargeLine != null)
                {
                    FinanceChargeMutable.Value = value;
                    if (value == decimal.Zero)
                    {
                        if (BusinessObject.Lines.Contains(FinanceChargeLine))
                        {
                            BusinessObject.Lines.Remove(FinanceChargeLine);
                        }
                    }
                    else
                    {
                        if (!BusinessObject.Lines.Contains(FinanceChargeLine))
                        {
                            BusinessObject.Lines.Add(FinanceChargeLine);
                        }
                    }
                }
                _financeChargeAmount = value;
            }
        }

        public decimal FinanceChargeForeign
        {
            get { return _financeChargeAmountForeign; }
            // Writes the foreign amount and adds or removes the line on the same zero rule, then
            // derives the local FinanceCharge through CalculateFinanceChargeFromForeign.
            set
            {
                if (FinanceChargeLine != null)
                {
                    FinanceChargeLine.AmountForeign = value;
                    if (value == decimal.Zero)
                    {
                        if (BusinessObject.Lines.Contains(FinanceChargeLine))
                        {
                            BusinessObject.Lines.Remove(FinanceChargeLine);
                        }
                    }
                    else
                    {
                        if (!BusinessObject.Lines.Contains(FinanceChargeLine))
                        {
                            BusinessObject.Lines.Add(FinanceChargeLine);
                        }
                    }
                    CalculateFinanceChargeFromForeign();
                }
                _financeChargeAmountForeign = value;
            }
        }

        /// <summary>
        /// Converts the foreign finance charge to local by dividing by the rate and rounding to
        /// cents away from zero, e.g. 150 at rate 1.5 gives 100.00. A zero or missing foreign
        /// amount forces the local charge to zero. A missing rate leaves it unchanged.
        /// </summary>
        private void CalculateFinanceChargeFromForeign()
        {
            if (!IsForeignPayment || FinanceChargeLine == null)
            {
                return;
            }
            if (FinanceChargeLine?.AmountForeign == null || FinanceChargeLine.AmountForeign == decimal.Zero)
            {
                FinanceCharge = decimal.Zero;
                return;
            }
            if (CurrencyExchangeRate != null)
            {
                FinanceCharge = decimal.Round(FinanceChargeLine.AmountForeign.Value/CurrencyExchangeRate.Value, 2, MidpointRounding.AwayFromZero);
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public decimal AmountPaid 
        {
            // Setting this raises a change notice so bound totals such as TotalPaidLocalString
            // refresh.
            get { return _amountPaid; }
            set
            {
                _amountPaid = value;
                OnPropertyChanged(ObjectDescriber.GetName(() => AmountPaid));
            }
        }

        public decimal AmountPaidForeign
        {
            get { return _amountPaidForeign; }
            // For foreign payments, setting the foreign amount also recomputes AmountPaid.
            set
            {
                _amountPaidForeign = value;
                CalculateAmountPaidFromForeign();
            }
        }

        /// <summary>
        /// Does nothing for local payments. A nonzero foreign amount requires an exchange rate,
        /// e.g. 200 at rate 0.8 gives AmountPaid 250.00, while zero stays zero without reading the
        /// rate.
        /// </summary>
        private void CalculateAmountPaidFromForeign()
        {
            if (!IsForeignPayment)
            {
                return;
            }
            AmountPaid = _amountPaidForeign == decimal.Zero ? decimal.Zero : decimal.Round(_amountPaidForeign / CurrencyExchangeRate.Value,2,MidpointRounding.AwayFromZero);

        }

        /// <summary>
        /// When the foreign side balances, the applied total plus finance charge is converted.
        /// Otherwise the foreign amount paid is converted. A missing rate is treated as 1, and the
        /// result looks like "= 250.00 " followed by the local currency code.
        /// </summary>
        [DependsOn("ForeignCurrencyCode", "AmountPaid")]
        public string TotalPaidLocalString
        {
            get
            {
                if (Context == null)
                {
                    return string.Empty;
                }

                var enteredAmount = OutOfBalanceForeign == decimal.Zero ? 
                    decimal.Round((TotalAppliedForeign + FinanceChargeForeign)/ CurrencyExchangeRate.GetValueOrDefault(decimal.One), 2, MidpointRounding.AwayFromZero) : 
                    decimal.Round(AmountPaidForeign / CurrencyExchangeRate.GetValueOrDefault(decimal.One), 2, MidpointRounding.AwayFromZero);

                return string.Format("= {0:N2} {1}", enteredAmount, Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        public decimal OutOfBalance
        {
            // Positive means money paid but not yet applied, e.g. paid 500, applied 450 and
            // finance charge 20 gives 30.
            get { return AmountPaid - (TotalApplied + FinanceCharge); }
        }

        public decimal OutOfBalanceForeign
        {
            get { return AmountPaidForeign - (TotalAppliedForeign + FinanceChargeForeign); }
        }

        [BusinessEntityPropertyMapping("ChequeAlreadyPrinted")]
        public bool ChequeAlreadyPrinted
        {
            get { return BusinessObject.ChequeAlreadyPrinted; }
            set { BusinessObject.ChequeAlreadyPrinted = value; }
        }

        [BusinessEntityPropertyMapping("DocumentActionIntended")]
        public UIDocumentAction RemittanceStatus
        {
            get { return UIDocumentActionMethods.ConvertDocumentActionToUIDocumentAction(BusinessObject.DocumentActionIntended); }
            set { BusinessObject.DocumentActionIntended = UIDocumentActionMethods.ConvertUIDocumentActionToDocumentAction(value); }
        }

        [BusinessEntityPropertyMapping("Text01")]
        public string StatementText
        {
            // StatementText and ParticularsNZ both read and write Text01, so setting one changes
            // the other.
            get { return this.BusinessObject.Text01; }
            set { this.BusinessObject.Text01 = value; }
        }

        [BusinessEntityPropertyMapping("Text01")]
        public string ParticularsNZ
        {
            get { return this.BusinessObject.Text01; }
            set { this.BusinessObject.Text01 = value; }
        }

        [BusinessEntityPropertyMapping("Text02")]
        public string CodeNZ
        {
            get { return this.BusinessObject.Text02; }
            set { this.BusinessObject.Text02 = value; }
        }

        [BusinessEntityPropertyMapping("Text03")]
        public string ReferenceNZ
        {
            get { return this.BusinessObject.Text03; }
            set { this.BusinessObject.Text03 = value; }
        }
        
        public bool IsElectonricProcessed
        {
            get { return BusinessObject.IsElectronicallyProcessed.GetValueOrDefault(false); }
        }

        internal IPayBillEventService PayBillEventService
        {
            // Asks Context for a new service reference on every access.
            get { return Context.CreateService<IPayBillEventService>(false); }
        }

        public IList<IUIPayBillEventLine> Lines
        {
            get
            {
                // Lines are built once and then kept. Non-foreign lines come first in helper
                // order, followed by foreign lines grouped by currency code.
                if (_lines == null)
                {
                    var uiLines = _helper.ConstructLines(Context, this, IncludeClosedLines);

                    var newLines = new List<IUIPayBillEventLine>(uiLines.Count);

                    var nonForeignLines = uiLines.Where(a => string.IsNullOrWhiteSpace(a.ForeignCurrencyCode));
                    if (nonForeignLines.Any())
                    {
                        newLines.AddRange(nonForeignLines);
                    }

                    var foreignLines = uiLines.Where(a => !string.IsNullOrWhiteSpace(a.ForeignCurrencyCode));
                    if (foreignLines.Any())
                    {
                        newLines.AddRange(foreignLines.OrderBy(a => a.ForeignCurrencyCode));
                    }

                    _lines = new BindingList<IUIPayBillEventLine>(newLines);
                    // Hooks list changes so totals bound to the screen are re-notified when lines
                    // are added, removed or changed.
                    _lines.ListChanged += _lines_ListChanged;
                }
                // Reading Lines also updates the business object's HasLines flag, which is
                // separate from the HasLines property on this class.
                BusinessObject.HasLines = _lines.Any();
                return _lines;
            }
        }

        public bool HasAnyForeignPaymentsDue
        {
            // True when any line is a foreign payment that is still entirely unpaid.
            get { return Lines.Any(a => a.IsForeignPayment && a.StatusCode == PurchaseRegisterStatus.NotPaid); }
        }

        [DependsOn("ForeignCurrencyCode")]
        public string RealisedGainLossText
        {
            get
            {
                // The label carries the local currency code only for foreign payments.
                return ModelUtils.GetForeignizedLabel("Realised Gain/Loss", IsForeignPayment ? this.Context.CompanySettings.LocalCurrencyFormat.CurrencyCode : null, ":");
            }
        }

        public decimal GainOrLossAmount
        {
            get { return _gainOrLossAmount; }
            set
            {
                _gainOrLossAmount = value;
                OnPropertyChanged("GainOrLossAmount");
            }
        }

        [DependsOn("GainOrLossAmount")]
        public string RealisedGainOrLossAmount
        {
            // The gain or loss is rounded to local currency and formatted with two decimals.
            get { return $"{ RoundingUtility.RoundLocalCurrency(GainOrLossAmount) :N2}"; }
        }

        public ISupplierBuyingDetailsLookup SupplierBuyingDetails
        {
            get
            {
                // The lookup is refetched when none is cached or the card has changed, and a
                // failed lookup raises a UI exception.
                if (_supplierBuyingDetails == null || _supplierBuyingDetails.Id != this.Card.Id)
                {
                    if (!Context.TryGetLookupObjectWithRefresh(Card.Id, out _supplierBuyingDetails))
                    {
                        throw new HuxleyUIException(UIExceptionCode.MissingSupplierBuyingDetails);
                    }
                }

                return _supplierBuyingDetails;
            }
        }

        /// <summary>
        /// Clears the business lines and the cache so the next Lines read rebuilds from the helper,
        /// then passes the caller's lines to ListRefreshed subscribers.
        /// </summary>
        public void RefreshLines(IList<IUIPayBillEventLine> linesWithAmounts)
        {
            this.BusinessObject.Lines.Clear();
            _lines = null;
            if (ListRefreshed != null)
            {
                ListRefreshed(this, new PayBillEventLineEventListArgs(linesWithAmounts));
            }
        }

        /// <summary>
        /// Re-notifies both the applied total and the out-of-balance figure, since each depends on
        /// the line amounts.
        /// </summary>
        void _lines_ListChanged(object sender, ListChangedEventArgs e)
        {
            //Make a call to invoke inform UI on the TotalApplied property has changed.
            InvokeBindingPropertyChanged(ObjectDescriber.GetName(() => TotalApplied));
            InvokeBindingPropertyChanged(ObjectDescriber.GetName(() => OutOfBalance));
        }

        public IUIPayBillEventLine LocateFinanceCharge()
        {
            // Reading Lines here builds the list if needed; the result is null when no finance
            // charge line is present.
            return Lines.OfType<UIPayBillToPurchaseEventLine>().FirstOrDefault(x => x.IsFinanceCharge);
        }

        private IPresentationPurchasesService PresenationService
        {
            get { return Context.CreateService<IPresentationPurchasesService>(false); }
        }

        [BusinessEntityPropertyMapping("Address")]
        public string Address
        {
            get { return BusinessObject.Address; }
            set { BusinessObject.Address = value; }
        }

        #endregion

        #region Public Methods

        public bool IsForeignPayment
        {
            // Any foreign currency id makes the event a foreign payment, which switches the amount
            // conversions above.
            get { return ForeignCurrencyId.HasValue; }
        }

        /// <summary>
        /// Plain flag on this class; unlike the business object's HasLines it is not set by Lines.
        /// </summary>
        public bool HasLines { get; set; }

        #endregion

        #region IUIPayBillEvent<IPayBillEvent>

        IPayBillEvent IUIObject<IPayBillEvent>.BusinessObject
        {
            get { return base.BusinessObject as IPayBillEvent; }
        }

        /// <summary>
        /// Routes the interface call to the base injection method.
        /// </summary>
        void IUIObject<IPayBillEvent>.InjectBusinessObject(IPayBillEvent businessObject)
        {
            this.InjectBusinessObject(businessObject);
        }

        #endregion

        /// <summary>
        /// A new date asks each already built input line to reset its discount; unbuilt lines are
        /// left alone.
        /// </summary>
        protected override void OnAfterDateOccurred()
        {
            base.OnAfterDateOccurred();

            if (IsNew && !IsReversal)
            {
                if (_lines != null)
                {
                    foreach (var line in _lines.OfType<UIPayBillEventLineInput>())
                    {
                        line.ResetDiscount();
                    }
                }
            }
        }

        /// <summary>
        /// On a new, non-reversal event a card change drops every cache and clears the business
        /// lines. A nonzero finance charge line is re-added so it survives the clear, the address
        /// is taken from the card's address index 1, and CardRecordChanged is raised.
        /// </summary>
        protected override void OnAfterCardChanged()
        {
            base.OnAfterCardChanged();
            if (IsNew && !IsReversal)
            {
                _lines = null;
                _closedPurchases = null;
                _openPurchases = null;
                BusinessObject.Lines.Clear();

                if (FinanceChargeLine != null)
                {
                    if (FinanceChargeLine.Amount.Value != decimal.Zero)
                    {
                        BusinessObject.Lines.Add(FinanceChargeLine);
                    }
                }

                if (Card != null)
                {
                    Address = CardEntity.GetCardFullAddressByIndex(1);
                }

                if (CardRecordChanged != null)
                {
                    CardRecordChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Overridden only to attach the validation mapping tying the currency to AccountId.
        /// </summary>
        [SecondaryValidationPropertyMapping("AccountId")]
        public override int? ForeignCurrencyId
        {
            get { return base.ForeignCurrencyId; }
            set { base.ForeignCurrencyId = value; }
        }

        public event EventHandler CardRecordChanged;
        public event EventHandler<PayBillEventLineEventListArgs> ListRefreshed;

        /// <summary>
        /// Lookup is cached after the first call. First throws if no default account of that
        /// setting type exists.
        /// </summary>
        private int GetTradeCreditorsAccountId()
        {
            if (!_tradeCreditorsId.HasValue)
            {
                _tradeCreditorsId =
                    Context.DefaultAccounts.First(
                        a => a.SettingType == DefaultAccountSettingType.PurchaseDepositPartPayment).AccountId;
            }
            return _tradeCreditorsId.GetValueOrDefault();
        }

        /// <summary>
        /// Returns -1 when the configured default has no account id.
        /// </summary>
        private int GetDepositsTakenAccountId()
        {
            if (!_depositsTakenAccountId.HasValue)
            {
                _depositsTakenAccountId =
                    Context.DefaultAccounts.First(
                        a => a.SettingType == DefaultAccountSettingType.CollectionAmount).AccountId;
            }
            return _depositsTakenAccountId ?? -1;
        }

        /// <summary>
        /// Fetches closed purchases for the card once and caches them, so later calls, and
        /// IncludeClosedLines with no card id, reuse that list.
        /// </summary>
        public bool HasClosedPurchases()
        {
            if (Card != null)
            {
                if (_closedPurchases == null)
                {
                    _closedPurchases = PresenationService.GetPurchaseClosedDiscount(Card.Id);
                }

                return _closedPurchases.Count() > 0;
            }
            return false;
        }

        /// <summary>
        /// This model does not accept a card from the address helper.
        /// </summary>
        void IUICardAdressHelper.SetCardForAddress(UICardLookup card)
        {
            throw new NotSupportedException();
        }

        UICardLookup IUICardAdressHelper.CardForAddress
        {
            get { return Card; }
        }

        /// <summary>
        /// Negative indexes are ignored, and so is an absent card; otherwise the address is
        /// formatted from the card's address at that index.
        /// </summary>
        void IUICardAdressHelper.SetAddress(int index)
        {
            if (index >= 0 && ((IUICardAdressHelper)this).CardForAddress != null)
            {
                Address = AddressFormatter.GetCardFullAddressByIndex(Context,((IUICardAdressHelper)this).CardForAddress.Id, index);
            }
        }

        /// <summary>
        /// Stores the given text as the address unchanged.
        /// </summary>
        void IUICardAdressHelper.SetAddress(string address)
        {
            Address = address;
        }

        /// <summary>
        /// For new events it checks whether a notified purchase or order touches this event: either
        /// it was just inserted, or its id and type appear in the cached summaries. On a match it
        /// drops the caches, clears the business lines and raises CardRecordChanged. It returns
        /// false on every path.
        /// </summary>
        public bool RequireReset(BusinessObjectChangeNotificationContext boContext)
        {
            if (IsNew)
            {
                // Notifications of any other type are matched as cash purchases.
                var purchaseType = PurchaseRegisterType.CashPurchase;
                var isNewPurchase = false;

                if (boContext.NotifiedType == typeof(IPurchaseEvent))
                {
                    purchaseType = PurchaseRegisterType.Purchase;
                    if (boContext.ChangeAction == EntityChangeAction.Insert)
                    {
                        isNewPurchase = true;
                    }
                }
                if (boContext.NotifiedType == typeof(IPurchaseOrder))
                {
                    purchaseType = PurchaseRegisterType.Order;
                    if (boContext.ChangeAction == EntityChangeAction.Insert)
                    {
                        isNewPurchase = true;
                    }
                }

                var criteriaMetForOpenPurchases = _openPurchases != null && _openPurchases.Count(x => x.Id == boContext.RecordId && x.PurchaseType == purchaseType) > 0;
                var criteriaMetForClosedPurchases = _closedPurchases != null && _closedPurchases.Count(x => x.Id == boContext.RecordId && x.PurchaseType == purchaseType) > 0;

                if (isNewPurchase || criteriaMetForOpenPurchases || criteriaMetForClosedPurchases)
                {
                    _closedPurchases = null;
                    _openPurchases = null;
                    _lines = null;
                    BusinessObject.Lines.Clear();
                    if (CardRecordChanged != null)
                    {
                        CardRecordChanged(this, EventArgs.Empty);
                    }
                }
            }
            return false;
        }
    }
}
