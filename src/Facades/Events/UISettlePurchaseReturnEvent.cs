using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using static VALNEVIK.Huxley.UI.Resources.Languages;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// This is representative of two functions on the UI, PayPurchaseReturn and PayPurchase. In order to provide a shared 
    /// experience to the user, these NEW events extend the same UI event.
    /// The first scenario is paying for a purchase event, consume all discount/debit lines for the purchase and apply payment.
    /// The second, is to allow purchase returns and debit transactions to be completed. 
    /// When required, the settlement of the event should be able to consider the settle, the finance charge and the payment.
    /// It is also possible that the source of the settlement is not from a finance charge, but from a spare debit on the account.
    /// All forms of both sources and destinations can be closed to allow viewing the full extent of posted transactions.
    /// The number of each is variable, with source items ony being displayed if they have value, 
    /// however destinations are shown even when blank so that new transactions can be easily completed.
    /// Both destinations and source items are almost identical to the extent that they can be represented by 
    /// the common SettlePurchaseReturnLineBase, which declares an Amount, Applied and Balance for the Destination, and 
    /// an Amount Available, Amount Associated and Amount Remaining for Source.
    /// Destinations are further differentiated by requiring a kind of association type, so that difference routines can be called, even though 
    /// there is only one kind of source, being the debit/discount lines.
    /// </summary>
    public class UISettlePurchaseReturnEvent : UIBaseTransferEvent, IUIEntity<ISettlePurchaseReturnEvent>, IUIObject<ISettlePurchaseReturnEvent>
    {        
        #region Private fields

        private bool _includeClosed;
        private IPurchaseDiscountSummary summary;

        private decimal _financeChargeAmount;
        private decimal _financeChargeAmountForeign;

        private decimal _debitAmount;
        private decimal _debitAmountForeign;

        private IEnumerable<IPurchaseDiscountSummary> _openPurchases;
        private IEnumerable<IPurchaseDiscountSummary> _closedPurchases;
        private BindingList<IUISettlePurchaseReturnEventLine> _lines;
        private int? _tradeCreditorsId;

        #endregion

        public UISettlePurchaseReturnEvent(ISettlePurchaseReturnEvent busObj)
            : base(busObj)
        {

        }

        #region IUIObject<ISettlePurchaseReturnEvent>
        public new ISettlePurchaseReturnEvent BusinessObject
        {
            get { return base.BusinessObject as ISettlePurchaseReturnEvent; }
        }

        #endregion

        /// <summary>
        /// Gets or sets the linked purchase. A linked purchase is always going to be the purchase that is used to generate the debits
        /// whether that is new or an existing purchase.
        /// </summary>
        public IPurchaseEvent LinkedPurchase { get; set; }

        /// <summary>
        /// Quick reference to the finance charge line.
        /// </summary>
        public ISettlePurchaseReturnToPurchaseEventLine FinanceChargeLine { get; set; }

        public int NumberOfDiscounts
        {
            get
            {
                // Only new events have discount input lines to count; saved or reversed events
                // report zero.
                if (IsNew)
                    return Lines.OfType<IUISourcePurchaseObjectDiscountLine>().Count(x => x.DiscountRequired);
                return 0;
            }
        }

        public int NumberOfOverpayments
        {
            get
            {
                if (IsNew)
                {
                    // A line counts as an overpayment when its applied amount exceeds what is
                    // owed, compared in foreign values when the payment is foreign.
                    return Lines.Count(x => (IsForeignPayment ? x.TotalOwedForeign : x.TotalOwed) - (IsForeignPayment ? x.AppliedAmountForeign : x.AppliedAmount) < 0);
                }
                return 0;
            }
        }

        /// <summary>
        /// Include all debits available or show contextually, depending on setting. This hardly makes sense in a view, so it should
        /// be seen as a setting to indicate how to extract available debits.
        /// </summary>
        public bool IncludeClosedLines
        {
            get { return _includeClosed; }
            set
            {
                if (_includeClosed != value)
                {
                    // Only new, non-reversal events build their lines from open and closed bills,
                    // so the flag is simply stored otherwise.
                    if (IsNew && !IsReversal)
                    {
                        // The line list is built first, so there is a list to add to or remove from.
                        var currentLines = Lines;
                        if (value)
                        {
                            // The closed bills are fetched once and cached; later toggles reuse
                            // the same query.
                            if (_closedPurchases == null)
                            {
                                _closedPurchases = from a in PresentationService.GetPurchaseClosedDiscount(LinkedPurchase.CardId.Value, LinkedPurchase.CategoryId)
                                                   orderby a.DateOccurred, a.EventId
                                                   select a;
                            }
                            // append or insert.
                            foreach (var item in _closedPurchases)
                            {
                                // Closed lines are added after the existing ones, so they come
                                // after the sorted open lines instead of being merged into the
                                // order.
                                if (LineCanBeDisplayed(item))
                                {
                                    var newItem = BuildUIObject<IPurchaseDiscountSummary, UISettlePurchaseReturnEventLineInput>(item);
                                    newItem.InjectParentEvent(this);
                                    // Each closed bill gets a new purchase line posted to the
                                    // trade creditors account, so applying an amount to it has a
                                    // target.
                                    var line = SettlePurchaseReturnEventService.GetNewPurchaseEventLine();
                                    line.PurchaseEventId = item.Id;
                                    line.AccountId = GetTradeCreditorsAccountId();
                                    newItem.InjectNewPurchaseLine(line);
                                    _lines.Add(newItem);
                                }
                            }
                        }
                        else
                        {
                            // Walk backwards so that RemoveAt does not shift lines that have not
                            // been checked yet.
                            for (var i = _lines.Count - 1; i >= 0; i--)
                            {
                                if (_lines[i].Status == Enum_PurchaseRegisterStatus_CloseBill)
                                {
                                    var linePurchaseId = _lines[i].PurchaseId;
                                    // The matching business line is removed too, so hidden closed
                                    // bills leave nothing applied on the saved event.
                                    var lineToRemove = BusinessObject.Lines.OfType<ISettlePurchaseReturnToPurchaseEventLine>().FirstOrDefault(x => x.PurchaseEventId == linePurchaseId);
                                    if (lineToRemove != null)
                                        BusinessObject.Lines.Remove(lineToRemove);
                                    _lines.RemoveAt(i);
                                }
                            }
                        }
                    }
                    // The flag is stored after the lines change, so a reentrant read during the
                    // update still sees the old value.
                    _includeClosed = value;
                }
            }
        }
        internal bool IsDebitFromDiscount()
        {
            if (summary == null)
            {
                // A missing purchase id is looked up as zero; the summary is cached, so a null
                // result is fetched again on each call.
                summary = PresentationService.GetPurchaseEventDiscountById(BusinessObject.PurchaseEventId.GetValueOrDefault(0));
            }
            return summary != null && summary.IsFromDiscount;
        }
        /// <summary>
        /// The combined value of all applied amount lines.
        /// </summary>
        [MultiCurrencyAmountMapping(typeof(IUISettlePurchaseReturnEventLine), "Amount")]
        public decimal TotalApplied
        {
            get
            {
                return Lines.Sum(line => line.TotalAppliedValue);
            }
        }

        public decimal TotalAppliedForeign
        {
            get { return Lines.Sum(line => line.TotalAppliedValueForeign); }
        }

        public IUIMutableAmount FinanceChargeMutable
        {
            get
            {
                // A new mutable wrapper is built on every read; it throws when FinanceChargeLine
                // is null.
                return BuildUIObject<IMutableAmount, UIMutableAmount>(FinanceChargeLine.Amount);
            }
        }

        [MultiCurrencyAmountMapping(typeof(ISettlePurchaseReturnToPurchaseEventLine), "Amount")]
        public decimal FinanceCharge
        {
            get
            {
                return _financeChargeAmount;
            }
            set
            {
                // With no finance charge line, only the local value is stored.
                if (FinanceChargeLine != null)
                {
                    FinanceChargeMutable.Value = value;
                    // A zero charge takes the line off the business object, so a blank charge
                    // never posts a zero line.
                    if (value == 0M)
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
                        // The foreign value is copied before FinanceChargeForeign updates its
                        // field, so on that path it lags one step unless the foreign field was set
                        // first.
                        FinanceChargeLine.AmountForeign = _financeChargeAmountForeign;
                    }
                }
                _financeChargeAmount = value;
            }
        }

        public decimal FinanceChargeForeign
        {
            get
            {
                return _financeChargeAmountForeign;
            }

            set
            {
                _financeChargeAmountForeign = value;
                //take user input foreign value and set the local value for this line
                var exRate = CurrencyExchangeRate ?? 1M;
                // For example, 100.00 foreign at a rate of 0.75 gives 133.33 local, with midpoints
                // rounded away from zero.
                FinanceCharge = decimal.Round(_financeChargeAmountForeign / exRate, 2, MidpointRounding.AwayFromZero);
            }
        }

        public decimal DebitAmount
        {
            get
            {
                return _debitAmount;
            }
            set
            {
                _debitAmount = value;
                // Raises the change so DebitAmountLocalString, which depends on DebitAmount, is
                // refreshed.
                OnPropertyChanged(ObjectDescriber.GetName<decimal>(() => DebitAmount));
            }
        }
        public decimal DebitAmountForeign
        {
            get
            {
                return _debitAmountForeign;
            }
            set
            {
                _debitAmountForeign = value;
                CalculateDebitAmountFromForeign();
            }
        }

        [DependsOn("ForeignCurrencyCode", "DebitAmount")]
        public string DebitAmountLocalString
        {
            get
            {
                if (Context == null)
                {
                    return string.Empty;
                }
                // While the foreign amounts are still out of balance, the entered debit is shown;
                // once balanced, the applied total plus the finance charge is shown so the two
                // match.
                return string.Format("= {0:N2} {1}",
                    OutOfBalanceForeign != 0 ?
                    Decimal.Round(DebitAmount, 2) :
                    Decimal.Round(TotalApplied + FinanceCharge, 2),
                    Context.CompanySettings.LocalCurrencyFormat.CurrencyCode);
            }
        }

        private void CalculateDebitAmountFromForeign()
        {
            // For local payments DebitAmount is entered directly and must not be overwritten.
            if (!IsForeignPayment)
            {
                return;
            }
            // For example, 50.00 foreign at 0.8 gives 62.50 local; zero stays zero whatever the
            // rate.
            DebitAmount = _debitAmountForeign == 0 ? 0 : Decimal.Round(DebitAmountForeign / CurrencyExchangeRate.GetValueOrDefault(1), 2, MidpointRounding.AwayFromZero);
        }

        public decimal OutOfBalance
        {
            // Positive means debit is left over; negative means more is applied than the debit
            // covers.
            get { return DebitAmount - (TotalApplied + FinanceCharge); }
        }

        //When prepaying we compare debit amount to prefill and only considered closed when those values are equal.
        public decimal OutOfBalanceForeign
        {
            get { return DebitAmountForeign - (TotalAppliedForeign + FinanceChargeForeign); }
        }

        internal ISettlePurchaseReturnEventService SettlePurchaseReturnEventService
        {
            get
            {
                return Context.CreateService<ISettlePurchaseReturnEventService>(false);
            }
        }

        public IList<IUISettlePurchaseReturnEventLine> Lines
        {
            get
            {
                // Lines are built lazily on first read and kept; later changes go through
                // IncludeClosedLines or the line objects.
                if (_lines == null)
                {
                    _lines = new BindingList<IUISettlePurchaseReturnEventLine>();
                    var ll = new List<IUISettlePurchaseReturnEventLine>();
                    // New events list candidate bills from the service; saved events and reversals
                    // list their stored business lines.
                    if (IsNew && !BusinessObject.IsReversal) // Reversals are not new, they are created by the controller from an existing event.
                    {
                        // When categories are tracked, bills are filtered by the linked purchase's
                        // category as well as by the card.
                        var trackCategories = Context != null && Context.CompanyPreferences != null && Context.CompanyPreferences.TrackCategories;
                        if (IncludeClosedLines)
                        {
                            if (trackCategories)
                            {
                                _closedPurchases = from a in PresentationService.GetPurchaseClosedDiscount(LinkedPurchase.CardId.Value, LinkedPurchase.CategoryId)
                                                   orderby a.DateOccurred, a.EventId
                                                   select a;
                            }
                            else
                            {
                                _closedPurchases = from a in PresentationService.GetPurchaseClosedDiscount(LinkedPurchase.CardId.Value)
                                                   orderby a.DateOccurred, a.EventId
                                                   select a;
                            }
                        }
                        if (trackCategories)
                        {
                            _openPurchases = PresentationService.GetPurchaseOpenDiscount(LinkedPurchase.CardId.Value, LinkedPurchase.CategoryId);
                        }
                        else
                        {
                            _openPurchases = PresentationService.GetPurchaseOpenDiscount(LinkedPurchase.CardId.Value);
                        }
                        
                        var lines = _openPurchases;
                        if (_closedPurchases != null)
                        {
                            // Union drops duplicates, so a bill returned by both queries is listed
                            // once, provided the summaries compare equal.
                            lines = lines.Union(_closedPurchases);
                        }
                        foreach (var line in lines)
                        {
                            // Bills in a different currency from the linked purchase are skipped.
                            if (LineCanBeDisplayed(line))
                            {
                                var newItem = BuildUIObject<IPurchaseDiscountSummary, UISettlePurchaseReturnEventLineInput>(line);
                                newItem.InjectParentEvent(this);
                                var purchaseLine = SettlePurchaseReturnEventService.GetNewPurchaseEventLine();
                                purchaseLine.PurchaseEventId = line.Id;
                                purchaseLine.AccountId = GetTradeCreditorsAccountId();
                                newItem.InjectNewPurchaseLine(purchaseLine);
                                ll.Add(newItem);
                            }
                        }
                    }
                    else
                    {
                        foreach (var line in BusinessObject.Lines)
                        {
                            UISettlePurchaseReturnEventLineBase newItem = null;
                            // A business line of any other type gets no UI line and is left out of
                            // the list.
                            if (line is ISettlePurchaseReturnToPurchaseEventLine)
                            {
                                newItem = BuildUIObject<ISettlePurchaseReturnToPurchaseEventLine, UISettlePurchaseReturnToPurchaseEventLine>(line as ISettlePurchaseReturnToPurchaseEventLine);
                            }
                            if (line is ISettlePurchaseReturnToPurchaseOrderLine)
                            {
                                newItem = BuildUIObject<ISettlePurchaseReturnToPurchaseOrderLine, UISettlePurchaseReturnToPurchaseOrderLine>(line as ISettlePurchaseReturnToPurchaseOrderLine);
                            }
                            if (newItem != null)
                            {
                                ll.Add(newItem);
                                newItem.InjectParentEvent(this);
                            }
                        }
                    }

                    // Sort by status code descending, then by date, then by purchase number, so
                    // lines in the same status stay in date order.
                    ll.OrderByDescending(a => a.StatusCode).ThenBy(a => a.Date).ThenBy(a => a.LinkedPurchaseNumber).ForEach(ol => _lines.Add(ol));
                }
                return _lines;
            }
        }

        private bool LineCanBeDisplayed(IPurchaseDiscountSummary line)
        {
            // A local purchase shows only local bills, and a foreign purchase shows only bills in
            // its own currency.
            var displayLineCondition = (!LinkedPurchase.IsForeignPurchase && (line.ForeignCurrencyId != null))  //Purchase is Local Currency, but discounts/debits are Foreign
                                      || (LinkedPurchase.IsForeignPurchase && (line.ForeignCurrencyId != LinkedPurchase.ForeignCurrencyId));  //Purchase and discounts/debits are Foreign, but in different currencies

            return !(displayLineCondition);
        }

        private IPresentationPurchasesService PresentationService
        {
            get
            {
                return Context.CreateService<IPresentationPurchasesService>(false);
            }
        }

        public bool IsForeignPayment
        {
            get
            {
                // A currency code alone is not enough; the payment counts as foreign only when an
                // exchange rate is also set.
                if (!string.IsNullOrWhiteSpace(ForeignCurrencyCode))
                {
                    return CurrencyExchangeRate.HasValue;
                }
                return false;
            }
        }

        ISettlePurchaseReturnEvent IUIObject<ISettlePurchaseReturnEvent>.BusinessObject
        {
            get { return base.BusinessObject as ISettlePurchaseReturnEvent; }
        }

        void IUIObject<ISettlePurchaseReturnEvent>.InjectBusinessObject(ISettlePurchaseReturnEvent businessObject)
        {
            InjectBusinessObject(businessObject);
        }

        protected override void OnAfterDateOccurred()
        {
            base.OnAfterDateOccurred();
            // Discounts depend on the date, so input lines recalculate them when the date changes;
            // lines that were never built are skipped.
            if (IsNew && !IsReversal && _lines != null)
            {
                foreach (var item in _lines.OfType<UISettlePurchaseReturnEventLineInput>())
                {
                    item.ResetDiscount();
                }
            }
        }

        protected override void OnAfterCurrencyExchangeRate(decimal? oldExchangeRate, decimal? newExchangeRate)
        {

            // Only purchase lines in the event's currency are revalued. Reading Lines here can
            // trigger the first load.
            foreach (var item in Lines.Where(a => a.ForeignCurrencyId == ForeignCurrencyId && a.StatusCode == PurchaseRegisterStatus.PURCHASE))
            {
                item.HandleExchangeRateChange(oldExchangeRate, newExchangeRate);
            }
            // The local debit follows the new rate; a local payment keeps its entered value.
            CalculateDebitAmountFromForeign();
        }

        protected override void OnAfterCurrencyCodeChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            CalculateDebitAmountFromForeign();
        }

        /// <summary>
        /// Indicates if the card associated with this event has any closed bills.
        /// </summary>
        /// <returns>true if the card has at least one closed bill; false otherwise.</returns>
        public bool HasClosedPurchases()
        {
            if (Card != null)
            {
                // Filtered by card only, not category, so the result is kept apart from the cache
                // that IncludeClosedLines and Lines use.
                var closedPurchases = from a in PresentationService.GetPurchaseClosedDiscount(Card.Id)
                                      orderby a.DateOccurred, a.EventId
                                      select a;
                // The query is left unevaluated until now, so Count runs it on each call.
                return closedPurchases.Count() > 0;
            }
            return false;
        }

        /// <summary>
        /// Retrieves the account id of the trade creditors account associated with 
        /// this company.
        /// </summary>
        /// <returns>The default Trade Creditors account Id</returns>
        private int GetTradeCreditorsAccountId()
        {
            if(!_tradeCreditorsId.HasValue)
            {
                // Throws when no default trade creditors account is set up; a found id is cached
                // for the event's lifetime.
                _tradeCreditorsId = Context.DefaultAccounts.First(x => x.SettingType == DefaultAccountSettingType.TradeCreditors).AccountId;
            }

            return _tradeCreditorsId.Value;
        }

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            List<IUIBusinessRuleDescriptor> allRules = new List<IUIBusinessRuleDescriptor>();
            allRules.AddRange(uiRules);

            // A blank line object is used only to read the line rules, which are then mapped onto
            // AppliedAmount of this event.
            var uiTransferEventLine = new UISettlePurchaseReturnToPurchaseEventLine();
            uiTransferEventLine.SetContext(Context);
            uiTransferEventLine.SetValidator(this.ValidationService);
            IEnumerable<IUIBusinessRuleDescriptor> uiLineBusinessRules = uiTransferEventLine.GetObjectRules();

            IEnumerable<IUIBusinessRuleDescriptor> extendedRuleDescriptor = UIRuleConversion.ConvertUIRulesToNewType(typeof(UISettlePurchaseReturnToPurchaseEventLine), this.GetType(), uiLineBusinessRules, "AppliedAmount");
            allRules.AddRange(extendedRuleDescriptor);

            //Rounding Rule for Debit amount field
            allRules.Add(new UIBusinessRuleDescriptor(this.GetType(), ObjectDescriber.GetName<UISettlePurchaseReturnEvent, decimal>(e => e.DebitAmount), "CommonBusinessRules.DecimalPrecision",
                "CommonBusinessRules.DecimalPrecision", new List<RuleParameter> { new RuleParameter { Name = "", Value = "2" } }));

            return allRules;
        }
    }
}
