/*
 * Wraps a purchase quote financial line for the UI. It caches account and job lookups and keeps
 * the user-entered local and foreign amounts in sync with the line's net amounts and its tax
 * transaction. In tax-inclusive mode the fields _amount and _amountForeign hold gross figures,
 * while the business object holds net figures. Tax is recalculated by a local tax service, which
 * returns a whole purchase quote that is injected back into the parent purchase.
 * SetupFinancialLine seeds the cached amounts and the tax mode without running any setter logic,
 * and _calcTax suppresses tax recalculation while the tax mode is being switched.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VALNEVIK.Huxley.API.Core;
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
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.Utilities;
    using VALNEVIK.Huxley.Utilities.Reflection;

    public class UIPurchaseQuoteFinancialLine : UIPurchaseQuoteLineBase, IUIObject<IPurchaseQuoteFinancialLine>, IUITaxInfomationListItem, IUIFinancialLine, IUIFinancialLineAccount
    {

        public UIPurchaseQuoteFinancialLine()
        {
        }

        public UIPurchaseQuoteFinancialLine(IPurchaseQuoteFinancialLine purchaseQuoteLine)
            : base(purchaseQuoteLine)
        {
        }
        #region Account

        /// <summary>
        /// Mirrors BusinessObject. It is refreshed in OnBusinessObjectChanged so that the Account,
        /// Job and TaxCode members read the current line.
        /// </summary>
        private IPurchaseQuoteFinancialLine _financeLine;
        private UIAccount _account;
        /// <summary>
        /// Holds the amount as entered: gross when tax-inclusive, net when tax-exclusive. The
        /// getter rounds it to two places.
        /// </summary>
        private decimal _amount;
        private decimal _amountForeign;
        private UIJobLookup _job;

        /// <summary>
        /// Creates a fresh service on each access rather than caching one.
        /// </summary>
        private IPurchaseQuoteServiceLocalTax PurchaseQuoteTaxServiceLocal
        {
            get { return Context.CreateService<IPurchaseQuoteServiceLocalTax>(false); }
        }

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Without this step, the getters would keep reading the previously injected line.
            _financeLine = BusinessObject;
        }

        protected override void OnBusinessObjectChanging(IPurchaseQuoteLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);
            var financeLine = (IPurchaseQuoteFinancialLine)objectToInject;
            // Drops the cached account only when the incoming line points at a different account,
            // so re-injecting the same line keeps the cached UI object.
            if (_account != null && _account.Id != financeLine.AccountId)
            {
                _account = null;
            }

            if (_job != null && _job.Id != financeLine.JobId)
            {
                _job = null;
            }

            // Hands the incoming line's tax transaction to the wrapper, so TaxTransaction reflects
            // it.
            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(((IFinancialLineBase)financeLine).TaxTransaction);
        }

        public new IPurchaseQuoteFinancialLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseQuoteFinancialLine; }
        }

        public new void InjectBusinessObject(IPurchaseQuoteFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectUIAccount(UIAccount account)
        {
            _account = account;
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                // Builds the UI account lazily from AccountId and caches it until the id changes
                // or the cache is cleared.
                if (_account == null)
                {
                    if (_financeLine.AccountId != null)
                    {

                        _account = BuildUIObject<IAccountService, IAccount, UIAccount>(_financeLine.AccountId);
                    }
                }
                return _account;
            }
            set
            {
                if (_account != value)
                {
                    _account = value;

                    if (value != null)
                    {
                        _financeLine.AccountId = value.Id;

                        // don't load tax from account if freight
                        if (BusinessObject is IPurchaseQuoteFreightLine == false)
                        {
                            // A supplier tax code on the parent purchase takes priority over the
                            // tax code linked to the account.
                            if (_parentPurchase.SupplierTaxCode != null)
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
                        // Clearing the account also clears the job and the tax code. It resets the
                        // amount through the Amount setter, so the usual amount and tax handling
                        // runs for zero.
                        _financeLine.AccountId = null;
                        Job = null;
                        Amount = 0;
                        TaxCode = null;
                    }
                }
            }
        }

        public void SetDefaultAccount(int? accountId)
        {
            if (BusinessObject.AccountId != accountId)
            {
                // Only invalidates the cache, so the Account getter rebuilds from the new id.
                // Unlike the Account setter, this applies no tax code.
                _account = null;
                BusinessObject.AccountId = accountId;
            }
        }

        public string AccountName
        {
            get
            {
                return Account != null ? Account.AccountName : string.Empty;
            }
        }

        #endregion
        #region Amount

        public IUIMutableAmount AmountMutable
        {
            // Builds a new UI wrapper around the business object's Amount on every access, so
            // writes through it land on the line's net amount.
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); }
        }

        [MultiCurrencyAmountMapping("Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public virtual decimal Amount
        {
            get
            {
                // Rounds with MidpointRounding.AwayFromZero, so 10.005 gives 10.01 and -10.005
                // gives -10.01.
                return Decimal.Round(_amount, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                // Re-entering the same value returns early, so no tax recalculation runs.
                if (_amount == value)
                {
                    return;
                }
                _amount = value;

                // For foreign purchases the net amount is the entered value less the current
                // TaxAmount when tax-inclusive. No tax is recalculated on this path.
                if (ParentPurchase.BusinessObject.IsForeignPurchase)
                {
                    AmountMutable.Value = Decimal.Round(IsTaxExclusive ? value : value - TaxAmount, 2, MidpointRounding.AwayFromZero);
                }
                else
                {
                    // Tax-exclusive: the entered value is already the net amount.
                    if (IsTaxExclusive)
                    {
                        AmountMutable.Value = Decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                    }

                    if (_calcTax)
                    {
                        CalculateTaxAmount();
                    }

                    // Tax-inclusive without a tax transaction: the net amount equals the gross.
                    // With a transaction, the net amount is left to CalculateTaxAmount, which
                    // passes Amount to the tax service.
                    if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                    {
                        AmountMutable.Value = Decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                    }
                }
            }
        }

        public override void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            base.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency);

            // When the purchase moves from local to foreign currency, the foreign amount is seeded
            // from the local amount.
            if (wasLocalCurrency && !isLocalCurrency)
            {
                AmountForeign = Amount;
            }
            if (!wasLocalCurrency && isLocalCurrency)
            {
                // Example: AmountForeign 50 becomes 0, and Amount is set to 50.
                var amountForeign = AmountForeign;
                AmountForeign = 0;  // reset amount foreign to zero.
                Amount = amountForeign; // inject amount a foreign amount. this will reprecent for value in local currency since in this case exchange rate = 1
            }
            if (!wasLocalCurrency && !isLocalCurrency)
            {
               // When user changes currency on list items, use the last User Input for each line - Amount Foreign and trigger local conversion from there
                CalculateLocalAmountFromForeignAmount();
            }
        }

        public void CalculateLocalAmountFromForeignAmount()
        {
            if (!ParentPurchase.ForeignCurrencyId.HasValue)
            {
                return;
            }
            // Falls back to an exchange rate of 1 when the parent has none.
            decimal exchangeRate = ParentPurchase.CurrencyExchangeRate.GetValueOrDefault(1);

            if(IsTaxExclusive == false)
            { 
                // Tax-inclusive: the local gross comes from the foreign gross, and the local net
                // from the line's foreign net. With a foreign gross of 110 and a rate of 2,
                // _amount is 55.
                _amount = RoundingUtility.RoundLocalCurrency(_amountForeign / exchangeRate);
                AmountMutable.Value = RoundingUtility.RoundLocalCurrency(BusinessObject.AmountForeign.GetValueOrDefault(0) / exchangeRate); 
            }
            else
            {
                // Tax-exclusive: the foreign net plus the foreign tax is converted, then the local
                // tax is subtracted. A net of 100, tax of 10, rate of 2 and local tax of 5 gives
                // 55 - 5 = 50.
                _amount = RoundingUtility.RoundLocalCurrency((BusinessObject.AmountForeign.GetValueOrDefault(0) + TaxAmountForeign) / exchangeRate)-TaxAmount;
                AmountMutable.Value = _amount;
            }
            
            // _amount was set directly and bypassed the Amount setter, so the change is announced
            // here.
            InvokeUIPropertyChanged("Amount");
        }

        public virtual decimal AmountForeign
        {
            get 
            {
                return Decimal.Round(_amountForeign, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                // Stored rounded to two places, the same way the getter rounds.
                _amountForeign = Decimal.Round(value, 2, MidpointRounding.AwayFromZero);

                if(IsTaxExclusive)
                { 
                    BusinessObject.AmountForeign = Decimal.Round(value, 2, MidpointRounding.AwayFromZero); 
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                // Tax-inclusive without a tax transaction: the foreign net equals the foreign
                // gross.
                if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                {
                    BusinessObject.AmountForeign = Decimal.Round(value, 2, MidpointRounding.AwayFromZero); 
                }
               
                // When the purchase has no foreign currency, the line's foreign amount is cleared
                // whatever was written above.
                if (!ParentPurchase.ForeignCurrencyId.HasValue)
                { 
                    BusinessObject.AmountForeign = null; 
                }
                InvokeUIPropertyChanged("AmountForeign");
                // The local amount is always re-derived from the foreign amount. This is a no-op
                // without a foreign currency.
                CalculateLocalAmountFromForeignAmount();
            }
        }

        #endregion

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            get
            {
                if (_job == null)
                {
                    if (_financeLine.JobId != null)
                    {
                        _job = BuildLookup<UIJobLookup, IJobLookup>(_financeLine.JobId);
                    }
                }
                return _job;
            }
            set
            {
                // Has no equality check, so every assignment rewrites JobId.
                _job = value;
                if (value != null)
                {
                    _financeLine.JobId = value.Id;
                }
                else
                {
                    _financeLine.JobId = null;
                }
            }
        }

        #region Tax
        [BusinessEntityPropertyMapping("TaxTransaction")]
        public UITaxTransaction TaxTransaction
        {
            get
            {
                if (BusinessObject != null)
                {
                    // The wrapper supplies the UI object for the business object's current tax
                    // transaction.
                    return _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
                }

                return null;
            }
        }

        /// <summary>
        /// Receives new tax transactions in OnBusinessObjectChanging.
        /// </summary>
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();
        
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public virtual UITaxCode TaxCode
        {
            get
            {
                if (_financeLine.TaxTransaction != null) //may be null when the user un-checks TaxExclusive
                {
                    return TaxTransaction.TaxCode;
                }
                return null;
            }
            set
            {
                if (value != null)
                {
                    // A non-null code triggers recalculation only when there is no transaction or
                    // the code differs. Setting null always recalculates, which clears the
                    // transaction.
                    if( _financeLine.TaxTransaction == null ||
                        _financeLine.TaxTransaction.TaxCodeId != value.Id)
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
                    // Reads .Value directly, so this assumes TotalAmount has a value whenever a
                    // transaction exists.
                    return TaxTransaction.TotalAmount.Value;
                }
                return 0m;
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
                return 0m;
            }
        }

        private DateTime _dateOccurred;

        public DateTime DateOccurred
        {
            get { return _dateOccurred; }
            set
            {
                // Normalizes the kind to Unspecified, so comparisons ignore whether the incoming
                // value was UTC or local.
                _dateOccurred = DateUtility.ToKind(value, DateTimeKind.Unspecified);
            }
        }

        public bool IsCollected
        {
            // Always reports the tax as collected.
            get { return true; }
        }

        private bool _isTaxExclusive;
        /// <summary>
        /// False only inside the IsTaxExclusive setter, so the Amount and AmountForeign setters
        /// move amounts without recomputing tax.
        /// </summary>
        private bool _calcTax = true;
        public bool IsTaxExclusive
        {
            get
            {
                return _isTaxExclusive;
            }
            set
            {
                if (value == _isTaxExclusive)
                    return;

                _calcTax = false;

                // The net and tax figures are captured before the mode flips, because the setters
                // interpret amounts according to the mode.
                var isForeign = ParentPurchase.BusinessObject.IsForeignPurchase;
                var lineAmount = BusinessObject.Amount.Value;
                var lineTaxAmount = TaxTransaction == null ? 0m : TaxAmount;
                var lineAmountForeign = BusinessObject.AmountForeign.GetValueOrDefault();
                var lineTaxAmountForeign = TaxTransaction == null ? 0m : TaxAmountForeign;

                // Subclass work runs while _isTaxExclusive still holds the old mode.
                PreIsTaxExclusiveSet(value);

                _isTaxExclusive = value;

                // set amounts to move correctly from one selection to another
                if (value == false)
                {
                    // Switching to inclusive turns net into gross: a net of 100 plus tax of 10
                    // gives Amount 110. Switching to exclusive keeps the net of 100.
                    if (isForeign)
                        AmountForeign = lineAmountForeign + lineTaxAmountForeign;
                    else
                        Amount = lineAmount + lineTaxAmount;
                }
                else
                {
                    if (isForeign)
                        AmountForeign = lineAmountForeign;
                    else
                        Amount = lineAmount;
                }

                // Restored at the end. This setter itself triggers no tax recalculation.
                _calcTax = true;
            }
        }

        //for subclasses to perform additional task before _isTaxExclusive is set
        protected virtual void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
        }

        protected virtual void CalculateTaxAmount(UITaxCode taxCode)
        {
            // Evaluated before the transaction is cleared below. It decides whether a TaxCode
            // change notification is raised.
            bool changeTaxCode = taxCode == null || BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != taxCode.Id;

            ITaxCode apiTaxCode = null;
            if (taxCode != null)
            {
                apiTaxCode = taxCode.BusinessObject;
            }
            else
            {
                // Clearing the transaction first means a null code leaves the line untaxed when it
                // is passed to the service.
                BusinessObject.TaxTransaction = null;
            }

            var cachedTaxCodeMap = Context.GetCachedItemMap<ITaxCode>();
            // The service addresses the line by its index in the parent's line list.
            var lineNo = _parentPurchase.BusinessObject.Lines.IndexOf(BusinessObject);
            // Tax-exclusive calls omit the amount. Tax-inclusive calls pass the gross amount,
            // foreign for foreign purchases and local otherwise.
            var purchaseQuote = IsTaxExclusive
                ? PurchaseQuoteTaxServiceLocal.SetTaxLocally(_parentPurchase.BusinessObject, lineNo, apiTaxCode, cachedTaxCodeMap)
                : PurchaseQuoteTaxServiceLocal.SetTaxLocally(_parentPurchase.BusinessObject, lineNo, apiTaxCode, ParentPurchase.BusinessObject.IsForeignPurchase ? AmountForeign : Amount, cachedTaxCodeMap);

            // In exclusive mode the foreign tax may have changed, so the local amount is
            // re-derived.
            if (IsTaxExclusive)
            {
                CalculateLocalAmountFromForeignAmount();
            }
            if (changeTaxCode)
            {
                InvokeUIPropertyChanged("TaxCode");
            }
            // The service's updated purchase quote replaces the parent's business object while the
            // parent's dirty state is kept.
            _parentPurchase.InjectBusinessObjectRetainingIsDirty(purchaseQuote);
        }

        #endregion Tax
        /// <summary>
        /// Seeds fields directly, so no tax recalculation or change notifications run. The
        /// IsTaxExclusive parameter shadows the property of the same name.
        /// </summary>
        internal void SetupFinancialLine(DateTime dateOccurred, bool IsTaxExclusive, IPurchaseQuoteFinancialLine line, bool isForeign, decimal currencyExchangeRate)
        {
            _dateOccurred = dateOccurred;
            _isTaxExclusive = IsTaxExclusive;
            _financeLine = line;

            _amountForeign = line.AmountForeign.GetValueOrDefault();
            _amount = line.Amount.Value;

            // In inclusive mode the stored entered amounts become gross: a net of 100 with
            // effective tax of 15 gives _amount 115.
            if (line.TaxTransaction != null && !IsTaxExclusive)
            {
                _amountForeign = line.AmountForeign.GetValueOrDefault() + line.TaxTransaction.EffectiveTaxAmountForeign;
                _amount = line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
            }
        }

        public void CalculateTaxAmount()
        {
            // Re-applies the current code. With no transaction, TaxCode is null, so this passes
            // null.
            CalculateTaxAmount(TaxCode);
        }

        public UITaxTransactionComponentList TaxComponents
        {
            // Returns null when the line has no tax transaction.
            get { return TaxTransaction == null ? null : TaxTransaction.Component; }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            // The taxable amount is the line's net amount held by the business object.
            get { return AmountMutable.Value; }
        }

        public virtual void CalculateTaxableAmount()
        {
            // Inclusive only: net = entered gross minus effective tax, so 115 - 15 = 100. In
            // exclusive mode the net amount is already the entered value.
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount 
                    - (BusinessObject.TaxTransaction != null
                        ? BusinessObject.TaxTransaction.EffectiveTaxAmount.Value
                        : 0);
            }
        }

        protected virtual decimal GetTaxBasisAmount()
        {
            // Virtual so that subclasses can use a different tax basis.
            return Amount;
        }
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping != null)
            {
                // Mappings declared against UITaxTransaction resolve to this line's tax
                // transaction object.
                if (mapping.MappedType == typeof(UITaxTransaction))
                {
                    return TaxTransaction;
                }
            }

            return base.GetObjectByMapping(mapping);
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var extendedResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            // The extra check applies only to results for the TaxCode property.
            if (wrappedPropertyName != ObjectDescriber.GetName<UITaxCode>(() => TaxCode))
            {
                return extendedResults;
            }
            if (ParentPurchase.ForeignCurrencyId.HasValue)
            {
                // On foreign-currency purchases, a tax code whose calculation method is not
                // allowed for foreign transactions adds an error result.
                if (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
                {
                    extendedResults.Add(new UIValidationResult(
                        this,
                        ObjectDescriber.GetName<UITaxCode>(() => TaxCode),
                        Severity.Error,
                        UIValidationCode.InvalidTaxCodeForForeignCurrency));
                }
            }

            return extendedResults;
        }

    }
}
