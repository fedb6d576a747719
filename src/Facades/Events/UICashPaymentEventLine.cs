/*
 * Presents one cash payment event line for editing. It keeps a displayed amount (_amount, plus
 * _amountForeign in a foreign currency) apart from the business line's Amount, which holds the
 * taxable base. With inclusive tax the displayed amount is the gross and the base is that gross
 * minus effective tax; with exclusive tax the two match. Tax is worked out by passing the parent
 * event's whole business object to a local tax service and injecting the result back into the
 * parent, so InjectParentUIEvent must run before amounts or tax codes change. Edits to account,
 * amount, tax code, currency and the inclusive flag all go through these amount and tax steps.
 */
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.ContractRelated;
using VALNEVIK.Huxley.UI.Model.Facades.Inventory;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICashPaymentEventLine : UIEntity<ICashPaymentEventLineBase>, IUITaxInfomationListItem, IUIFinancialLine
    {
        #region Private Variables

        /// <summary>
        /// When set, an assigned account brings in the cached non-reportable tax code instead of
        /// the account's own linked tax code.
        /// </summary>
        private readonly bool _useTaxCodeNonReportableOnly;
        private UIAccount _account;
        private UITaxCode _taxCodeNonReportable;
        /// <summary>
        /// Displayed local amount. It equals the line's Amount when tax is exclusive, and that
        /// amount plus effective tax when tax is inclusive.
        /// </summary>
        private decimal _amount;
        private decimal _amountForeign;
        private UIJobLookup _job;
        private DateTime _dateOccurred;
        private bool _isTaxExclusive;
        private UICashPaymentEvent _parentEvent;
        /// <summary>
        /// IsTaxExclusive clears this while it moves amounts, so the Amount and AmountForeign
        /// setters keep the existing tax transaction instead of recalculating it.
        /// </summary>
        private bool _calcTax = true;
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

        #endregion

        #region Constructor

        public UICashPaymentEventLine()
        {
        }

        public UICashPaymentEventLine(ICashPaymentEventLineBase cashPaymentEventLine)
            : base(cashPaymentEventLine)
        {
        }

        public UICashPaymentEventLine(ICashPaymentEventLineBase cashPaymentEventLine, bool useTaxCodeNonReportableOnly)
            : base(cashPaymentEventLine)
        {
            _useTaxCodeNonReportableOnly = useTaxCodeNonReportableOnly;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// A line counts as foreign only when its parent has a foreign currency id; with no parent
        /// injected it is treated as local.
        /// </summary>
        private bool IsForeign => _parentEvent?.ForeignCurrencyId != null;

        #endregion

        #region Protected Methods

        protected override void OnBusinessObjectChanging(ICashPaymentEventLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);

            // Cached account and job are dropped when the incoming object points at other ids, so
            // the lazy getters rebuild them from the new ids.
            if (_account != null && _account.Id != objectToInject.AccountId)
            {
                _account = null;
            }

            if (_job != null && _job.Id != objectToInject.JobId)
            {
                _job = null;
            }

            // Hands the new object's tax transaction to the wrapper that the TaxTransaction
            // property reads from.
            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(objectToInject.TaxTransaction);
        }

        #endregion

        #region Setup

        internal void SetupFinancialLine(DateTime dateOccurred, bool isTaxExclusive, ICashPaymentEventLineBase line, bool isForeign, decimal currencyExchangeRate)
        {
            _dateOccurred = dateOccurred;
            _isTaxExclusive = isTaxExclusive;

            _amountForeign = line.AmountForeign ?? decimal.Zero;
            _amount = line.Amount.Value;

            // Exclusive lines, and lines without tax, show the stored amounts as they are.
            // Inclusive lines add the effective tax, so Amount 100 with effective tax 10 shows as
            // 110.
            if (line.TaxTransaction == null || IsTaxExclusive)
            {
                return;
            }

            _amountForeign = (line.AmountForeign ?? decimal.Zero) + line.TaxTransaction.EffectiveTaxAmountForeign;
            _amount = line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
        }

        #endregion

        #region Public Properties

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                if (_account == null)
                {
                    // An id of 0 means no account. Loading an account also fills an empty tax code
                    // from the account's link, so merely reading Account can change TaxCode.
                    if (BusinessObject.AccountId != 0)
                    {
                        _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);

                        if (_account?.LinkedTaxCode != null && TaxCode == null)
                        {
                            TaxCode = _useTaxCodeNonReportableOnly ? TaxCodeNonReportable : _account.LinkedTaxCode;
                        }
                    }
                }
                return _account;
            }
            set
            {
                if (value != null)
                {
                    if (BusinessObject.AccountId != value.Id)
                    {
                        _account = value;
                        BusinessObject.AccountId = value.Id;

                        TaxCode = _useTaxCodeNonReportableOnly ? TaxCodeNonReportable : value.LinkedTaxCode;

                        // A new account on a zero-amount line takes the parent's out-of-balance
                        // figure. In exclusive mode the flag is dropped first so that figure is
                        // entered as a tax-inclusive gross, and raising the flag again makes the
                        // line show the resulting base amount.
                        if (_parentEvent != null && AmountProxy == decimal.Zero)
                        {
                            if (IsTaxExclusive)
                            {
                                IsTaxExclusive = false;
                                AmountProxy = _parentEvent.OutOfBalanceProxy;
                                IsTaxExclusive = true;
                            }
                            else
                            {
                                AmountProxy = _parentEvent.OutOfBalanceProxy;
                            }
                        }
                    }
                    _account = value;
                }
                else
                {
                    // Clearing the account also zeroes the amount and removes the tax code.
                    _account = null;

                    if (BusinessObject != null)
                    {
                        BusinessObject.AccountId = 0;
                    }

                    AmountProxy = decimal.Zero;
                    TaxCode = null;
                }
            }
        }

        private UITaxCode TaxCodeNonReportable
        {
            get
            {
                if (_taxCodeNonReportable == null)
                {
                    // Looked up from the cached tax codes by its code. If no such code exists the
                    // field stays null and the lookup is tried again on the next read.
                    var taxCode = Context.GetCachedItemMap<ITaxCode>().Values.FirstOrDefault(tc => tc.Code == "N-T");
                    if (taxCode != null)
                    {
                        _taxCodeNonReportable = BuildUIObject<ITaxCode, UITaxCode>(taxCode);
                    }
                }

                return _taxCodeNonReportable;
            }
        }

        public string AccountName => _account != null ? _account.AccountName : string.Empty;

        [MultiCurrencyAmountMapping("AmountMutable")]
        [BusinessEntityPropertyMapping("Amount")]
        public decimal Amount
        {
            get => _amount;
            set
            {
                // The check runs before rounding, so a value that only rounds to the current
                // amount still gets through and is set again.
                if (_amount == value)
                {
                    return;
                }

                _amount = value.RoundCurrency();

                // Exclusive lines write the base before tax is worked out from it. On inclusive
                // lines the tax service splits the gross, and the base is written directly only
                // when there is no tax transaction.
                if (IsTaxExclusive)
                {
                    BusinessObject.Amount.Value = _amount;
                }

                if (_calcTax)
                {
                    // Needs the parent event injected, because CalculateTaxAmount reads the
                    // parent's lines.
                    CalculateTaxAmount(TaxCode);
                }

                if (!IsTaxExclusive && TaxTransaction == null)
                {
                    BusinessObject.Amount.Value = _amount;
                }

                InvokeBindingPropertyChanged(ObjectDescriber.GetName(() => Amount));
            }
        }

        public decimal AmountForeign
        {
            // Rounded on read, so AmountProxy and the local conversion always use the rounded
            // figure.
            get => _amountForeign.RoundCurrency();
            set
            {
                if (_amountForeign == value)
                {
                    return;
                }

                _amountForeign = value.RoundCurrency();

                if (IsTaxExclusive)
                {
                    BusinessObject.AmountForeign = _amountForeign;
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                if (!IsTaxExclusive && TaxTransaction == null)
                {
                    BusinessObject.AmountForeign = _amountForeign;
                }

                InvokeUIPropertyChanged("AmountForeign");

                // Every foreign edit also resets the local amount from the exchange rate.
                CalculateLocalAmountFromForeignAmount();
            }
        }

        public void CalculateLocalAmountFromForeignAmount()
        {
            if (!IsForeign)
            {
                return;
            }
            // A missing rate counts as 1. For example, foreign 110 at rate 1.1 gives a local
            // amount of 100, rounded to local currency.
            var exchangeRate = _parentEvent.CurrencyExchangeRate ?? decimal.One;
            Amount = (AmountForeign / exchangeRate).RoundLocalCurrency();
        }

        public decimal AmountProxy
        {
            // Lets one editor field change the amount in whichever currency the parent event uses.
            get => IsForeign ? AmountForeign : Amount;
            set
            {
                if (IsForeign)
                {
                    AmountForeign = value;
                }
                else
                {
                    Amount = value;
                }
            }
        }

        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get => BusinessObject.Description;

            set => BusinessObject.Description = value;
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            // Built lazily from JobId and cached until it is replaced or the business object
            // switches to another job.
            get => _job ?? (_job = BuildLookup<UIJobLookup, Presentation.API.PresentationEntities.IJobLookup>(BusinessObject.JobId));
            set
            {
                _job = value;

                if (value != null)
                {
                    BusinessObject.JobId = value.Id;
                }
                else
                {
                    BusinessObject.JobId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("TaxTransaction")]
        public UITaxTransaction TaxTransaction
        {
            // Null when no business object is attached; otherwise obtained from the wrapper for
            // the business line's tax transaction.
            get => BusinessObject == null ? null : _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
        }

        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public UITaxCode TaxCode
        {
            // A line with no tax transaction has no tax code.
            get => BusinessObject.TaxTransaction != null ? TaxTransaction.TaxCode : null;
            set
            {
                if (value != null)
                {
                    // Tax is recalculated only when the code actually changes. Inclusive lines
                    // then set the base to gross minus effective tax, for example 110 - 10 = 100.
                    if (BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != value.Id)
                    {
                        CalculateTaxAmount(value);

                        if (!IsTaxExclusive)
                        {
                            if (BusinessObject.TaxTransaction != null)
                            {
                                BusinessObject.Amount.Value = _amount - BusinessObject.TaxTransaction.EffectiveTaxAmount.Value;
                            }
                        }
                    }
                }
                else
                {
                    // With the code removed, inclusive lines use the whole displayed amount as the
                    // base.
                    CalculateTaxAmount(null);
                    if (!IsTaxExclusive)
                    {
                        BusinessObject.Amount.Value = _amount;
                    }
                }

                if (_parentEvent != null)
                {
                    // The parent is asked to recalculate tax after any tax code assignment.
                    _parentEvent.RecalculateAllTax();
                }

                InvokeUIPropertyChanged("TaxCode");
            }
        }

        public DateTime DateOccurred
        {
            get => _dateOccurred;
            // Stored with Unspecified kind, which drops any UTC or local marking.
            set => _dateOccurred = value.ToKind(DateTimeKind.Unspecified);
        }

        public bool IsCollected => false;

        public bool IsTaxExclusive
        {
            get => _isTaxExclusive;
            set
            {
                if (value != _isTaxExclusive)
                {
                    _isTaxExclusive = value;
                    // Base and tax are captured before any amount is set. Tax calculation stays
                    // off meanwhile, so the existing tax transaction is not recalculated.
                    _calcTax = false;

                    var baseAmount = BusinessObject.Amount.Value;
                    var taxAmount = TaxTransaction == null ? decimal.Zero : TaxTransaction.TotalAmount.Value;

                    var baseAmountForeign = BusinessObject.AmountForeign ?? decimal.Zero;
                    var taxAmountForeign = TaxTransaction == null ? decimal.Zero : TaxTransaction.TotalAmountForeign;

                    PreIsTaxExclusiveSet(taxAmount, value);

                    // Turning exclusive off shows the gross: a base of 100 plus a tax total of 10
                    // gives 110. Turning it on shows the base. On the inclusive path a foreign
                    // line sets only its foreign amount, because that setter recomputes the local
                    // amount from the rate.
                    if (!value)
                    {
                        if (IsForeign)
                        {
                            AmountForeign = baseAmountForeign + taxAmountForeign;
                        }
                        else
                        {
                            Amount = baseAmount + taxAmount;
                        }
                    }
                    else
                    {
                        if (IsForeign)
                        {
                            AmountForeign = baseAmountForeign;
                        }
                        Amount = baseAmount;
                    }

                    _calcTax = true;
                }
            }
        }

        /// <summary>
        /// Hook for subclasses. It is called after the flag changes but before any amounts move,
        /// and receives the captured tax total.
        /// </summary>
        protected virtual void PreIsTaxExclusiveSet(decimal taxAmount, bool isTaxExclusive)
        {
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxAmount => TaxTransaction != null ? -TaxTransaction.TotalAmount.Value : decimal.Zero;

        public decimal TaxAmountForeign => TaxTransaction != null ? -TaxTransaction.TotalAmountForeign : decimal.Zero;

        #endregion

        #region Private Methods

        private void CalculateTaxAmount(UITaxCode taxCode)
        {
            ITaxCode taxCodeEntity = null;
            if (taxCode != null)
            {
                taxCodeEntity = taxCode.BusinessObject;
            }
            var cashPaymentService = ((IServiceCreator)Context).CreateService<ICashPaymentServiceLocalTax>(false);
            var taxCodeIdMap = Context.GetCachedItemMap<ITaxCode>();
            // The service works on the whole parent event and finds the line to change by its
            // position in the parent's business lines.
            var lineIndex = _parentEvent.BusinessObject.Lines.IndexOf(BusinessObject);

            // Exclusive lines are taxed on their stored base. Inclusive lines pass AmountProxy,
            // the gross in the event's currency, for the service to split.
            var calculatedEvent = IsTaxExclusive
            ? cashPaymentService.SetTaxLocally(_parentEvent.BusinessObject, lineIndex, taxCodeEntity, taxCodeIdMap)
            : cashPaymentService.SetTaxLocally(_parentEvent.BusinessObject, lineIndex, taxCodeEntity, AmountProxy, taxCodeIdMap);
            // The returned event replaces the parent's business object while keeping the parent's
            // dirty state.
            _parentEvent.InjectBusinessObjectRetainingIsDirty(calculatedEvent);
        }

        #endregion

        #region Currency Support

        public void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            // Local to foreign copies the amount into the foreign field. Foreign to local moves
            // the foreign figure into Amount and zeroes the foreign field. Foreign to another
            // foreign currency recomputes the local amount at the new rate.
            if (wasLocalCurrency && !isLocalCurrency)
            {
                AmountForeign = Amount;
            }
            if (!wasLocalCurrency && isLocalCurrency)
            {
                var original = AmountForeign;
                AmountForeign = decimal.Zero;
                Amount = original;
            }
            if (!wasLocalCurrency && !isLocalCurrency)
            {
                CalculateLocalAmountFromForeignAmount();
            }
        }

        #endregion

        #region Event Injection

        public void InjectParentUIEvent(UICashPaymentEvent eventObject)
        {
            _parentEvent = eventObject;
        }

        #endregion

        #region Set Business Object By Mapping

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings declared against UITaxTransaction are resolved on this line's tax
            // transaction.
            return mapping != null && mapping.MappedType == typeof(UITaxTransaction)
                ? TaxTransaction
                : base.GetObjectByMapping(mapping);
        }

        #endregion

        #region Validation

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var list = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            // Only the TaxCode property gets extra checks. On foreign events, a tax code whose
            // calculation method is not allowed for foreign transactions adds an error.
            if (wrappedPropertyName != ObjectDescriber.GetName(() => TaxCode))
            {
                return list;
            }

            if (IsForeign)
            {
                if (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
                {
                    list.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => TaxCode), Severity.Error, UIValidationCode.NotValidTaxCodeForForeignTransaction, null, UIViewType.Undefined));
                }
            }

            return list;
        }

        #endregion

        #region Prefill and Tray support

        public bool IsInTrayDataFillLine { get; set; }

        public bool HasPreFillAmount { get; set; }

        public bool IsPrefillFromAPI { get; set; }

        public bool HasPreFillTaxCode { get; set; }
        public bool HasPreFillDescription { get; set; }

        public void SetPrefillAmount(decimal amount)
        {
            SetPrefillAmountWithoutCalculatingTax(amount);

            IsInTrayDataFillLine = true;
            HasPreFillAmount = true;
        }

        /// <summary>
        /// Writes the displayed amount directly, with no tax calculation, no business object update
        /// and no change notification.
        /// </summary>
        protected void SetPrefillAmountWithoutCalculatingTax(decimal amount)
        {
            _amount = amount;
        }

        public void SetPrefilledDescription(string description)
        {
            Description = description;
            IsInTrayDataFillLine = true;
        }

        #endregion

        #region UITaxInformationListItem Implmentation

        /// <summary>
        /// Reading Account here may load the account and set the tax code as a side effect.
        /// </summary>
        public bool HasAccount => Account != null;
        public bool IsAmountUiEditable => true;
        public bool IsJobUiEditable => HasAccount;
        public bool IsTaxUiEditable => HasAccount;

        public void CalculateTaxAmount()
        {
            CalculateTaxAmount(TaxCode);
        }

        UITaxTransactionComponentList IUITaxInfomationListItem.TaxComponents => TaxTransaction?.Component;

        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount => BusinessObject.Amount.Value;

        void IUITaxInfomationListItem.CalculateTaxableAmount()
        {
            // Inclusive lines recompute the base as displayed amount minus effective tax;
            // exclusive lines already hold it.
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount - (BusinessObject.TaxTransaction?.EffectiveTaxAmount.Value ?? decimal.Zero);
            }
        }
        #endregion
    }
}
