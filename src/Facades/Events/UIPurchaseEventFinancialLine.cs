/*
 * Wraps a purchase event financial line for the UI, keeping its account, job, local and foreign
 * amounts, tax transaction and tax-exclusive flag in step with the wrapped business object. Amount
 * and AmountForeign hold what the user entered, which is the gross figure when the line is
 * tax-inclusive. They push the net figure to the business object and then recalculate tax through
 * the local tax service. That service returns an updated parent purchase, which is re-injected
 * into the parent. Foreign amounts are turned into local ones with the parent's exchange rate, and
 * the cached account and job lookups are dropped when an injected object points at different ids.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Services.Accounting;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Common.CacheProvider;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Framework.Lookup;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.Utilities;
    using VALNEVIK.Huxley.Utilities.Reflection;

    /// <summary>
    /// Works over an IPurchaseEventFinancialLine, reached through the base class's BusinessObject,
    /// and exposes it through the financial-line, account and tax-information-list interfaces.
    /// </summary>
    public class UIPurchaseEventFinancialLine : UIPurchaseEventLineBase,
                                                IUIObject<IPurchaseEventFinancialLine>,
                                                IUITaxInfomationListItem,
                                                IUIFinancialLine,
                                                IUIFinancialLineAccount
    {
        /// <summary>
        /// Built lazily from BusinessObject.AccountId in the Account getter, and cleared when an
        /// injected object carries a different AccountId.
        /// </summary>
        private UIAccount _account;
        /// <summary>
        /// Local amount as the user entered it: the gross figure (tax included) when IsTaxExclusive
        /// is false, the net figure otherwise; SetupFinancialLine shows this by adding the
        /// effective tax for inclusive lines.
        /// </summary>
        private decimal _amount;
        /// <summary>
        /// Foreign-currency counterpart of _amount, with the same gross/net meaning.
        /// </summary>
        private decimal _amountForeign;
        private UIJobLookup _job;
        private DateTime _dateOccurred;
        /// <summary>
        /// Cleared by the IsTaxExclusive setter while it reassigns the amounts, so the amount
        /// setters skip tax recalculation part way through the switch.
        /// </summary>
        private bool _calcTax = true;
        private bool _isTaxExclusive;

        /// <summary>
        /// Holds the UITaxTransaction built over the business object's tax transaction;
        /// OnBusinessObjectChanging re-injects it whenever the object changes.
        /// </summary>
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

        #region Construction

        public UIPurchaseEventFinancialLine()
        {
        }

        public UIPurchaseEventFinancialLine(IPurchaseEventFinancialLine purchaseEventLine)
            : base(purchaseEventLine)
        {
        }

        /// <summary>
        /// The casts below require the injected object to be an IPurchaseEventFinancialLine,
        /// otherwise an InvalidCastException is thrown; a null object leaves every cache and the
        /// base state untouched.
        /// </summary>
        protected override void OnBusinessObjectChanging(IPurchaseEventLineBase objectToInject)
        {
            if (objectToInject == null)
            {
                return;
            }

            base.OnBusinessObjectChanging(objectToInject);

            // invalidate cached links if necessary
            if (_account != null)
            {
                // Example: the cached account has Id 5 and the new object has AccountId 7, so the
                // cache is dropped and the next Account read rebuilds it for 7.
                if (_account.Id != ((IPurchaseEventFinancialLine)objectToInject).AccountId)
                {
                    _account = null;
                }
            }

            if (_job != null)
            {
                if (_job.Id != ((IPurchaseEventFinancialLine)objectToInject).JobId)
                {
                    _job = null;
                }
            }

            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(
                ((IPurchaseEventFinancialLine)objectToInject).TaxTransaction);
        }

        #endregion

        #region IUIObject Members

        /// <summary>
        /// Hides the base property; the as-cast yields null if the base object is not a financial
        /// line.
        /// </summary>
        public new IPurchaseEventFinancialLine BusinessObject
        {
            get
            {
                return base.BusinessObject as IPurchaseEventFinancialLine;
            }
        }

        public void InjectBusinessObject(
            IPurchaseEventFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        #region IUIFinancialLine Members

        internal void InjectUIAccountForTesting(UIAccount account)
        {
            _account = account;
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            // When AccountId is null nothing is cached, so every read checks the id again.
            get
            {
                if (_account == null)
                {
                    if (BusinessObject.AccountId.HasValue)
                    {
                        _account =
                            BuildUIObject<IAccountService, IAccount, UIAccount>(
                                BusinessObject.AccountId);
                    }
                }

                return _account;
            }

            set
            {
                // Assigning the same account does nothing, so the tax code and amounts are not
                // touched again.
                if (((UIObject<IAccount>)_account) != value)
                {
                    _account = value;

                    // sync account Ids
                    if (value != null)
                    {
                        BusinessObject.AccountId = value.Id;
                        // Freight lines keep their tax code when the account changes; only the id
                        // is synced.
                        if (!(BusinessObject is IPurchaseEventFreightLine))
                        {
                            // Set prefilled Tax when account changed
                            if (HasPreFillTaxCode)
                            {
                                // A prefilled tax code wins, but the new AccountId has already
                                // been written above.
                                return;
                            }

                            // The supplier's tax code on the parent purchase takes precedence over
                            // the account's linked tax code.
                            if (_parentPurchase != null && _parentPurchase.SupplierTaxCode != null)
                            {
                                TaxCode = _parentPurchase.SupplierTaxCode;
                            }
                            else
                            {
                                TaxCode = value.LinkedTaxCode;
                            }
                        }
                    }
                    else
                    {
                        BusinessObject.AccountId = null;
                        // Removing the account also clears the job and zeroes the amount in
                        // whichever currency the purchase uses.
                        Job = null;

                        // both must be retained
                        if (ParentPurchase.ForeignCurrencyId != null)
                        {
                            AmountForeign = 0;
                        }
                        else
                        {
                            Amount = 0;
                        }

                        // Attention: Troubles are hidden here. Setting
                        // amount always resets the TaxCode. So we first 
                        // have to reset amount and then TaxCode. Aargh!
                        TaxCode = null;
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the id, with none of the tax code or amount handling the Account setter
        /// does; dropping the cache makes the next Account read rebuild the lookup for the new id.
        /// </summary>
        public void SetDefaultAccount(int? accountId)
        {
            if (BusinessObject.AccountId != accountId)
            {
                _account = null;
                BusinessObject.AccountId = accountId;
            }
        }

        /// <summary>
        /// Returns an empty string, never null, when there is no account.
        /// </summary>
        public string AccountName
        {
            get
            {
                if (Account != null)
                {
                    return Account.AccountName;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// A new UIMutableAmount is built over BusinessObject.Amount on each access; the setters
        /// assign its Value to store the net (taxable) amount.
        /// </summary>
        public IUIMutableAmount AmountMutable
        {
            get
            {
                return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }

        /// <summary>
        /// For code compatibility UIPurchaseLine/UISpendMoneyLine 
        /// this returns the AmountMutable.Value
        /// </summary>
        [MultiCurrencyAmountMapping("Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public virtual decimal Amount
        {
            get
            {
                // Rounds half away from zero to two places, e.g. a stored 1.005 reads as 1.01,
                // while _amount itself keeps every decimal.
                return Math.Round(_amount, 2, MidpointRounding.AwayFromZero);
            }

            set
            {
                // changed not to compare to the UIMutableAmount.Value because this optimisation
                // prevents the UI and the Amount being updated when they differ. UIMutableAmount is
                // backed by two values: one foreign and one local. Some actions by the consuming UI
                // code change the local value to sync with the UI but leave the foreign value unchanged
                if (_amount == value)
                {
                    return;
                }

                _amount = value;
                // Foreign purchases take the net as the entered value minus the current tax unless
                // exclusive, e.g. 110 with TaxAmount 10 gives 100, and return without
                // recalculating tax.
                if (ParentPurchase.BusinessObject.IsForeignPurchase)
                {
                    AmountMutable.Value = Math.Round(
                        IsTaxExclusive ? value : value - TaxAmount,
                        2,
                        MidpointRounding.AwayFromZero);
                    return;
                }

                // For a local exclusive line the entered amount is already the net, so it is
                // stored before the tax is recalculated.
                if (IsTaxExclusive)
                {
                    AmountMutable.Value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                }
                
                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                // An inclusive line without a tax transaction has no tax to strip, so net equals
                // gross; with a transaction the net is left as the recalculation produced it.
                if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                {
                    AmountMutable.Value = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// For code compatibility UIPurchaseLine/UISpendMoneyLine 
        /// this returns the AmountMutable.ForeignValue
        /// </summary>
        public virtual decimal AmountForeign
        {
            get
            {
                return Math.Round(_amountForeign, 2, MidpointRounding.AwayFromZero);
            }

            set
            {
                // Stored rounded, unlike _amount in the Amount setter.
                _amountForeign = Math.Round(value, 2, MidpointRounding.AwayFromZero);

                if (IsTaxExclusive)
                {
                    BusinessObject.AmountForeign = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                {
                    BusinessObject.AmountForeign = Math.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                // On a local purchase the business object's foreign amount is cleared, while
                // _amountForeign keeps the value.
                if (ParentPurchase.ForeignCurrencyId == null)
                {
                    BusinessObject.AmountForeign = null;
                }

                InvokeUIPropertyChanged("AmountForeign"); // used to update recalc the local amount
                CalculateLocalAmountFromForeignAmount();
            }
        }

        /// <summary>
        /// Does nothing on a local purchase; a missing exchange rate counts as 1, and local equals
        /// foreign divided by the rate, e.g. foreign 100 at rate 0.8 gives 125.
        /// </summary>
        public void CalculateLocalAmountFromForeignAmount()
        {
            if (ParentPurchase.ForeignCurrencyId.HasValue == false)
            {
                return;
            }

            var rate = ParentPurchase.CurrencyExchangeRate ?? 1;

            // Exclusive lines take both figures from the net foreign amount on the business
            // object.
            if (IsTaxExclusive)
            {
                _amount = RoundingUtility.RoundLocalCurrency((BusinessObject.AmountForeign ?? 0) / (decimal)rate);
                AmountMutable.Value = _amount;
            }
            else
            {
                // apply the exchange rate to the private amount value which is the inclusive
                _amount = RoundingUtility.RoundLocalCurrency(_amountForeign / (decimal)rate);

                // Update the mutable amount in the same way so that it doesn't drift between the
                // two properties and throw in a calling optimisation check is executed
                AmountMutable.Value = RoundingUtility.RoundLocalCurrency((BusinessObject.AmountForeign ?? 0) / (decimal)rate);
            }

            InvokeUIPropertyChanged("Amount"); // used to update recalc the foreign amount
        }

        /// <summary>
        /// Sets both values with no tax recalculation and no change notification; since the Amount
        /// setter returns early on an equal value, assigning the same amount afterwards will not
        /// trigger a recalculation either.
        /// </summary>
        protected void SetPrefillAmountWithoutCalculatingTax(decimal amount)
        {
            AmountMutable.Value = amount;
            _amount = amount;
        }

        #endregion

        #region IUIFinancialLineJob Members

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            get
            {
                // The ?? caches the lookup, but a null result is built again on every read.
                return _job ?? (_job = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId));
            }

            set
            {
                // No equality check and no tax effect; a null job clears JobId.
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

        #endregion

        #region IUIFinancialLineTax Members

        [BusinessEntityPropertyMapping("TaxTransaction")]
        public UITaxTransaction TaxTransaction
        {
            get
            {
                if (BusinessObject != null)
                {
                    // Building and caching the UI transaction is left to the wrapper, which
                    // receives this line as owner.
                    return _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
                }

                return null;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")] // Required for CalculateTax
        public virtual UITaxCode TaxCode
        {
            get
            {
                // Null whenever the business object or its tax transaction is missing.
                if (BusinessObject?.TaxTransaction != null)
                {
                    return TaxTransaction.TaxCode;
                }

                return null;
            }

            set
            {
                // Choosing the code the transaction already uses does nothing; any other code, or
                // null, recalculates tax, and null first removes the transaction.
                if (value != null)
                {
                    if (BusinessObject.TaxTransaction == null ||
                        BusinessObject.TaxTransaction.TaxCodeId != value.Id)
                    {
                        CalculateTaxAmount(value);
                    }
                }
                else
                {
                    CalculateTaxAmount(null);
                }
            }
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxAmount
        {
            get
            {
                if (TaxTransaction != null)
                {
                    // TotalAmount is the UI transaction's total in local currency; zero is
                    // returned when there is no transaction.
                    return (decimal)TaxTransaction.TotalAmount.Value;
                }

                return decimal.Zero;
            }
        }

        public decimal TaxAmountForeign
        {
            get
            {
                if (TaxTransaction != null)
                {
                    return TaxTransaction.TotalAmountForeign;
                }

                return decimal.Zero;
            }
        }

        #endregion

        #region IUIFinancialLineMetadata 

        public DateTime DateOccurred
        {
            get
            {
                return _dateOccurred;
            }

            set
            {
                // Only the Kind is changed to Unspecified; the clock value is kept, so a UTC 10:00
                // stays 10:00 with no time zone conversion.
                _dateOccurred = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            }
        }

        public bool IsCollected
        {
            get
            {
                // Always reported as collected.
                return true;
            }
        }

        #endregion

        #region IUIFinancialLineTaxExclusive

        public bool IsTaxExclusive
        {
            get
            {
                return _isTaxExclusive;
            }

            set
            {
                if (value != _isTaxExclusive)
                {
                    // The old net amounts and taxes are captured before the hook and before the
                    // flag changes, because the amount setters below read IsTaxExclusive.
                    _calcTax = false;

                    var isForeign = ParentPurchase.BusinessObject.IsForeignPurchase;
                    var amount = BusinessObject.Amount.Value;
                    var taxAmount = TaxTransaction == null ? Decimal.Zero : TaxAmount;
                    var foreignAmount = BusinessObject.AmountForeign ?? 0;
                    var taxAmountForeign = TaxTransaction == null ? Decimal.Zero : TaxAmountForeign;

                    // Runs after the capture but before the flag changes, so an override sees the
                    // old setting.
                    PreIsTaxExclusiveSet(value); // allow extensions to this class to change the state of objects

                    _isTaxExclusive = value;

                    // we need to recalculate the amount if this flag is being changed
                    if (!value)
                    {
                        if (isForeign)
                        {
                            AmountForeign = foreignAmount + taxAmountForeign;
                        }
                        else
                        {
                            Amount = amount + taxAmount;
                        }
                    }
                    else
                    {
                        if (isForeign)
                        {
                            AmountForeign = foreignAmount; // explicit strips the tax
                        }
                        else
                        {
                            Amount = amount; // implicit strips the tax
                        }
                    }

                    // Tax is not recalculated by this switch itself; restoring the flag only lets
                    // later amount changes recalculate again.
                    _calcTax = true;
                }
            }
        }

        private IPurchaseEventServiceLocalTax PurchaseEventTaxServiceLocal
        {
            get
            {
                // A new service is created from Context on each access.
                return Context.CreateService<IPurchaseEventServiceLocalTax>();
            }
        }

        protected virtual void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
            // extenders of this class can use this event to perform actions before the
            // IsTaxExclusive value is changed - required for example with the Misc Line
            // as it stores its amount value in a different field depending on this setting
        }

        #endregion

        #region IUIFinancialLineInit

        /// <summary>
        /// Writes the private fields directly, bypassing the setters, so no tax recalculation or
        /// notification happens; the IsTaxExclusive used here is the parameter, not the property.
        /// </summary>
        internal void SetupFinancialLine(
                DateTime dateOccurred,
                bool IsTaxExclusive,
                IPurchaseEventFinancialLine line,
                bool isForeign,
                decimal currencyExchangeRate)
        {
            // This call is here because the DateOccurred_PropertyChanged() event will change
            // the state of the UITaxTransaction. Calling it first ensures this method sets the
            // proper state of UITaxTransaction.
            _dateOccurred = dateOccurred;

            _isTaxExclusive = IsTaxExclusive;

            _amountForeign = line.AmountForeign ?? 0;
            _amount = line.Amount.Value;

            // Without a tax transaction, or for an exclusive line, the entered amounts equal the
            // stored net amounts.
            if (line.TaxTransaction == null || IsTaxExclusive)
            {
                return;
            }

            // Inclusive lines rebuild the gross, e.g. stored Amount 100 plus EffectiveTaxAmount 15
            // gives _amount 115.
            _amountForeign = (line.AmountForeign ?? 0) + (decimal)line.TaxTransaction.EffectiveTaxAmountForeign;
            _amount = (decimal)line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
        }
        #endregion

        #region IUIFinancialLineTaxCalculation

        protected virtual void CalculateTaxAmount(UITaxCode taxCode)
        {
            // Computed before the transaction is changed: the UI is told about TaxCode only when
            // the code is removed, newly set or different.
            var shouldNotifyProperty = taxCode == null || BusinessObject.TaxTransaction == null ||
                                       BusinessObject.TaxTransaction.TaxCodeId != taxCode.Id;

            // get the business object version of the TaxCode
            ITaxCode tc = null;
            if (taxCode != null)
            {
                tc = taxCode.BusinessObject;
            }
            else
            {
                BusinessObject.TaxTransaction = null;
            }

            // The cached tax code map is handed to the service along with this line's position in
            // the parent's lines.
            var cm = Context.GetCachedItemMap<ITaxCode>();
            var index = _parentPurchase.BusinessObject.Lines.IndexOf(BusinessObject);

            // Exclusive lines let the service work from the line's stored amounts; inclusive lines
            // pass the gross entered amount in the purchase's own currency.
            var bo = IsTaxExclusive
                         ? PurchaseEventTaxServiceLocal.SetTaxLocally(
                               _parentPurchase.BusinessObject,
                               index,
                               tc,
                               cm)
                         : PurchaseEventTaxServiceLocal.SetTaxLocally(
                               _parentPurchase.BusinessObject,
                               index,
                               tc,
                               ParentPurchase.BusinessObject.IsForeignPurchase
                                   ? AmountForeign
                                   : Amount,
                               cm);

            // Exclusive lines re-derive the local amount from the foreign net; this is a no-op on
            // local purchases.
            if (IsTaxExclusive)
            {
                CalculateLocalAmountFromForeignAmount();
            }

            if (shouldNotifyProperty)
            {
                InvokeUIPropertyChanged("TaxCode");
            }

            // The purchase returned by the service replaces the parent's business object without
            // changing its dirty state.
            _parentPurchase.InjectBusinessObjectRetainingIsDirty(bo);
        }

        // This property signifies if a line is pre-filled with data
        // from bank feeds and the service API
        public bool IsInTrayDataFillLine { get; set; }
        public bool HasPreFillAmount { get; set; }
        public bool IsPrefillFromAPI { get; set; }
        /// <summary>
        /// When set, the Account setter leaves the tax code as it is.
        /// </summary>
        public bool HasPreFillTaxCode { get; set; }
        public bool HasPreFillDescription { get; set; }

        /// <summary>
        /// Marks the line as prefilled and stores the amount without recalculating tax.
        /// </summary>
        public void SetPrefillAmount(decimal amount)
        {
            SetPrefillAmountWithoutCalculatingTax(amount);
            IsInTrayDataFillLine = true;
            HasPreFillAmount = true;
        }

        /// <summary>
        /// Marks the line as prefilled but leaves HasPreFillDescription unchanged.
        /// </summary>
        public void SetPrefilledDescription(string description)
        {
            Description = description;
            IsInTrayDataFillLine = true;
        }
        #endregion

        public bool HasAccount
        {
            get { return Account != null; }
        }

        public bool IsAmountUiEditable
        {
            // Prefilled lines stay editable even when they are header or subtotal lines.
            get { return IsInTrayDataFillLine || !IsHeaderOrSubtotalLine; }
        }

        public bool IsJobUiEditable
        {
            // Job and tax can only be edited once an account is chosen.
            get { return HasAccount && !IsHeaderOrSubtotalLine; }
        }

        public bool IsTaxUiEditable
        {
            get { return HasAccount && !IsHeaderOrSubtotalLine; }
        }

        /// <summary>
        /// Recalculates with the current code; with no transaction TaxCode is null, so the
        /// recalculation runs without a code.
        /// </summary>
        public void CalculateTaxAmount()
        {
            CalculateTaxAmount(TaxCode);
        }

        #region IUITaxInfomationListItem Members

        public UITaxTransactionComponentList TaxComponents
        {
            get
            {
                // Null rather than an empty list when there is no transaction.
                if (TaxTransaction != null)
                {
                    return TaxTransaction.Component;
                }

                return null;
            }
        }

        /// <summary>
        /// Explicit implementation giving the net amount held in AmountMutable.
        /// </summary>
        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            get
            {
                return AmountMutable.Value;
            }
        }

        /// <summary>
        /// Only inclusive lines change: the net becomes the gross minus the effective tax, e.g. 110
        /// minus 10 gives 100; exclusive lines already store their net.
        /// </summary>
        public virtual void CalculateTaxableAmount()
        {
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount -
                                              (BusinessObject.TaxTransaction != null
                                                   ? BusinessObject.TaxTransaction.EffectiveTaxAmount.Value
                                                   : decimal.Zero);
            }
        }

        /// <summary>
        /// Returns the rounded entered amount, which is gross for inclusive lines.
        /// </summary>
        protected virtual decimal GetTaxBasisAmount()
        {
            return Amount;
        }

        #endregion

        #region UIObject Overrides

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings typed to UITaxTransaction, such as TaxCode, Component and
            // EffectiveTaxAmount, resolve against the tax transaction instead of the line.
            if (mapping != null && mapping.MappedType == typeof(UITaxTransaction))
            {
                return TaxTransaction;
            }

            return base.GetObjectByMapping(mapping);
        }

        #endregion

        #region IUIValidatable Overrides

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var modifiedResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            // Only validation for the TaxCode property is extended; every other property gets the
            // base results unchanged.
            if (wrappedPropertyName != ObjectDescriber.GetName<UITaxCode>(() => TaxCode))
            {
                return modifiedResults;
            }

            if (ParentPurchase.ForeignCurrencyId != null)
            {
                // On foreign-currency purchases, a tax code whose calculation method is not
                // allowed for foreign transactions adds a validation result to TaxCode.
                if (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
                {
                    modifiedResults.Add(
                        new UIValidationResult(
                            this,
                            ObjectDescriber.GetName<UITaxCode>(() => TaxCode),
                            UIValidationCode.TaxCodeCalculationMethodNotSupportedForForeignCurrency));
                }
            }

            return modifiedResults;
        }

        #endregion
    }
}
