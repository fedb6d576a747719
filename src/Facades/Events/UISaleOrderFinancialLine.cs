/*
 * Wraps a sale order financial line for the UI and keeps a displayed local amount, a foreign
 * amount and a tax transaction in step with the wrapped business object. The setters for Account,
 * Amount, AmountForeign, TaxCode and IsTaxExclusive write through to the business object and then
 * call CalculateTaxAmount. That method has a local tax service rebuild the parent sale order and
 * injects the result back into the parent. In tax-inclusive mode the displayed amounts include tax
 * while the business object's amount is net of it; in exclusive mode the two match. For foreign
 * sales the local amount is derived from the foreign amount using the parent's exchange rate.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    #region Reference

    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.Lines;
    using VALNEVIK.Huxley.API.Enums;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Framework.BusinessRules;
    using VALNEVIK.Huxley.UI.Framework.Utilities;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Common;
    using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
    using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
    using VALNEVIK.Huxley.UI.Model.Interfaces;
    using VALNEVIK.Huxley.Utilities;
    using VALNEVIK.Huxley.Utilities.Reflection;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BusinessObject = VALNEVIK.Huxley.API.Entities.Lines.ISaleOrderFinancialLine;

    #endregion Reference

    public class UISaleOrderFinancialLine : UISaleOrderLineBase, IUITaxInfomationListItem, IUIFinancialLine, IUIFinancialLineAccount
    {
        /// <summary>
        /// Cached account, built lazily from AccountId by the getter; SetDefaultAccount clears it
        /// so the next read rebuilds it.
        /// </summary>
        private UIAccount _account;
        /// <summary>
        /// Amount as the user sees it in local currency; in tax-inclusive mode it includes tax, so
        /// it can differ from BusinessObject.Amount.
        /// </summary>
        private Decimal _amount;
        private UIJobLookup _job;
        private DateTime _dateOccurred;
        private bool _isTaxExclusive;
        /// <summary>
        /// Foreign-currency counterpart of _amount, also gross of tax in inclusive mode.
        /// </summary>
        private Decimal _amountForeign;
        /// <summary>
        /// Cleared only while the IsTaxExclusive setter re-expresses the amounts, so those
        /// assignments keep the existing tax instead of recalculating it.
        /// </summary>
        private bool _calcTax = true;
        /// <summary>
        /// Holds the UI tax transaction; OnBusinessObjectChanging hands it each new business
        /// object's transaction.
        /// </summary>
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

        public UISaleOrderFinancialLine()
        {
        }

        public UISaleOrderFinancialLine(BusinessObject saleOrderLine)
            : base(saleOrderLine)
        {
        }

        new public BusinessObject BusinessObject
        {
            get
            {
                return (BusinessObject)base.BusinessObject;
            }
        }

        protected override void OnBusinessObjectChanging(ISaleOrderLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);
            // Keeps the wrapper's tax transaction tied to the incoming object; the cast assumes
            // every injected line is a financial line.
            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(((BusinessObject)objectToInject).TaxTransaction);
        }

        public new void InjectBusinessObject(BusinessObject businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectUIAccount(UIAccount account)
        {
            // Sets only the cache; unlike the Account setter it does not touch AccountId, job,
            // amount or tax code.
            _account = account;
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                if (_account == null && BusinessObject.AccountId.HasValue)
                {
                    _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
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
                        BusinessObject.AccountId = value.Id;
                        // Freight lines keep their tax code; other lines take the customer's tax
                        // code, falling back to the account's linked code, and assigning TaxCode
                        // triggers a tax recalculation.
                        if (!(BusinessObject is ISaleOrderFreightLine))
                        {
                            TaxCode = _parentSale.CustomerTaxCode ?? value.LinkedTaxCode;
                        }
                    }
                    else
                    {
                        // Clearing the account also clears the job, zeroes the amount (which
                        // recalculates tax while _calcTax is set) and removes the tax code.
                        BusinessObject.AccountId = null;
                        Job = null;
                        Amount = 0;
                        TaxCode = null;
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the id and drops the cached account, without the tax code, job and amount
        /// side effects of the Account setter.
        /// </summary>
        public void SetDefaultAccount(int? accountId)
        {
            if (BusinessObject.AccountId != accountId)
            {
                _account = null;
                BusinessObject.AccountId = accountId;
            }
        }

        #region IUIFinancialLine

        /// <summary>
        /// Gets the account name.
        /// </summary>
        /// <value>
        /// The account name.
        /// </value>
        public string AccountName
        {
            get { return Account == null ? string.Empty : Account.AccountName; }
        }

        public IUIMutableAmount AmountMutable
        {
            get
            {
                // Built afresh on each read over BusinessObject.Amount; the setters assign its
                // Value to change the amount the business object holds.
                return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount);
            }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        [BusinessEntityPropertyMapping("Amount")]
        public virtual decimal Amount
        {
            get
            {
                // The stored value may carry more digits than local currency; only the read is
                // rounded.
                return RoundingUtility.RoundLocalCurrency(_amount);
            }
            set
            {
                // An unchanged value returns early, so re-entering the same amount does not
                // trigger a tax recalculation.
                if (_amount == value)
                {
                    return;
                }

                _amount = value;

                // In exclusive mode the business amount is the entered amount, and it is written
                // before the tax calculation so the service sees it.
                if (IsTaxExclusive)
                {
                    AmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }
                // Inclusive without a tax transaction has nothing to subtract, so the business
                // amount equals the entered amount; with a transaction, the entered gross reaches
                // the service through CalculateTaxAmount instead.
                if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                {
                    AmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                    return;
                }
            }
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            // If the lookup builds to null, nothing is cached and it is rebuilt on every read.
            get { return _job ?? (_job = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId)); }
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
            get
            {
                return BusinessObject == null 
                    ? null
                    : _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
            }
        }

        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public virtual UITaxCode TaxCode
        {
            // No tax transaction means no tax code; the code is otherwise read through the UI tax
            // transaction.
            get { return BusinessObject.TaxTransaction == null ? null : TaxTransaction.TaxCode; }
            set
            {
                if (value != null)
                {
                    // Assigning a code whose id matches the current transaction's code does
                    // nothing, which avoids a needless recalculation.
                    if ((BusinessObject.TaxTransaction == null) || (BusinessObject.TaxTransaction.TaxCodeId != value.Id))
                        CalculateTaxAmount(value);
                }
                else
                {
                    // A null code removes the tax transaction inside CalculateTaxAmount.
                    CalculateTaxAmount(null);
                }
            }
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public Decimal TaxAmount
        {
            get
            {
                return TaxTransaction == null 
                    ? decimal.Zero
                    : TaxTransaction.TotalAmount.Value;
            }
        }

        public decimal TaxAmountForeign
        {
            get
            {
                return TaxTransaction == null
                    ? decimal.Zero
                    : TaxTransaction.TotalAmountForeign;
            }
        }

        public DateTime DateOccurred
        {
            get
            {
                return _dateOccurred;
            }
            set
            {
                _dateOccurred = value.ToKind(DateTimeKind.Unspecified);
            }
        }

        public bool IsCollected
        {
            // Always true for this line type.
            get { return true; }
        }

        #endregion IUIFinancialLine

        // Override this method if you need something to be done just before the isTaxExclusive is set.
        protected virtual void PreIsTaxExclusiveSet(bool changeIsExclusiveTo)
        {
            // intentionally does nothing
        }

        /// <summary>
        /// Switching mode re-expresses the same totals: with a business amount of 100 and tax of
        /// 15, going inclusive sets Amount to 115 while the business amount stays 100, and going
        /// exclusive sets Amount back to 100.
        /// </summary>
        public bool IsTaxExclusive
        {
            get { return _isTaxExclusive; }
            set
            {
                if (value != _isTaxExclusive)
                {
                    // Recalculating tax here would shift totals through rounding, so the snapshot
                    // below is reused as is.
                    _calcTax = false;

                    // Why not just use the Amount and AmountForeign properties? 
                    // !!NOTE!! If we do so we can't keep total as the same. There are rouding diff.
                    Decimal amount = BusinessObject.Amount.Value;
                    Decimal amountForeign = BusinessObject.AmountForeign ?? 0;
                    Decimal taxAmount = TaxTransaction != null ? TaxAmount : decimal.Zero;
                    Decimal taxAmountForeign = TaxTransaction != null ? TaxAmountForeign : decimal.Zero;

                    // Runs before the field changes, so overrides see the old mode through the
                    // property and the new one through the parameter.
                    PreIsTaxExclusiveSet(value);

                    _isTaxExclusive = value;
                    if (value == false)
                    {
                        if (IsForeignSale)
                        {
                            AmountForeign = amountForeign + taxAmountForeign;
                        }
                        else
                        {
                            Amount = amount + taxAmount;
                        }
                    }
                    else
                    {
                        if (IsForeignSale)
                        {
                            AmountForeign = amountForeign;
                        }
                        else
                        {
                            Amount = amount;
                        }
                    }
                    // Restored only after both amounts are set, so later edits recalculate tax
                    // again.
                    _calcTax = true;
                }
            }
        }

        protected virtual void CalculateTaxAmount(UITaxCode taxCode)
        {
            // The UI is told about TaxCode only when the code is cleared, newly set or different
            // from the transaction's code.
            bool invokePropertiesBeforeCalculation =
                taxCode == null || BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != taxCode.Id;

            ITaxCode localTaxCode = null;
            if (taxCode != null)
            {
                localTaxCode = taxCode.BusinessObject;
            }
            else
            {
                // Removing the transaction first means the service computes the line without any
                // tax.
                BusinessObject.TaxTransaction = null;
            }
            var cachedMapTax = Context.GetCachedItemMap<ITaxCode>();
            var thisSalesOrder = _parentSale.BusinessObject;
            // The line's position in the parent's lines tells the service which line to tax.
            var salesOrderLineIndex = thisSalesOrder.Lines.IndexOf(BusinessObject);

            // Exclusive mode lets the service use the net amount already on the business object;
            // inclusive mode passes the entered gross (foreign for foreign sales) so the service
            // can split tax out of it.
            ISaleOrder intermediateVoucher = IsTaxExclusive
                    ? SaleOrderTaxServiceLocal.SetTaxLocally(
                        _parentSale.BusinessObject,
                        salesOrderLineIndex,
                        localTaxCode,
                        cachedMapTax)
                    : SaleOrderTaxServiceLocal.SetTaxLocally(
                        _parentSale.BusinessObject,
                        salesOrderLineIndex,
                        localTaxCode,
                        ParentSale.BusinessObject.IsForeignSale ? AmountForeign : Amount,
                        cachedMapTax);
            if (IsTaxExclusive)
            {
                // Tax may have changed, so the local net amount is rederived from the foreign
                // amounts; this does nothing for sales without a foreign currency.
                CalculateLocalAmountFromForeignAmount();
            }
            // We need to notify the UI so the UI refreshes related field(s)
            if (invokePropertiesBeforeCalculation)
            {
                InvokeUIPropertyChanged(nameof(TaxCode));
            }

            // The rebuilt sale order returned by the service replaces the parent's business object
            // through InjectBusinessObjectRetainingIsDirty.
            _parentSale.InjectBusinessObjectRetainingIsDirty(intermediateVoucher);
        }

        private ISaleOrderServiceLocalTax SaleOrderTaxServiceLocal
        {
            // A new service instance is requested on each access.
            get { return ((IServiceCreator)Context).CreateService<ISaleOrderServiceLocalTax>(false); }
        }

        /// <summary>
        /// Sets the fields directly, bypassing the setters, so no tax calculation or change
        /// notification runs.
        /// </summary>
        internal void SetupFinancialLine(DateTime dateOccurred, bool isTaxExclusive, ISaleOrderFinancialLine line, bool isForeign, decimal currencyExchangeRate)
        {
            _dateOccurred = dateOccurred;
            _isTaxExclusive = isTaxExclusive;

            _amountForeign = line.AmountForeign.GetValueOrDefault();
            _amount = line.Amount.Value;

            if (line.TaxTransaction == null || IsTaxExclusive) return;

            _amountForeign = line.AmountForeign.GetValueOrDefault() + line.TaxTransaction.EffectiveTaxAmountForeign;
            // Inclusive lines with tax show gross amounts: a line amount of 100 with effective tax
            // of 15 gives _amount 115.
            _amount = line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
        }

        public void CalculateTaxAmount()
        {
            // With no current code this clears any tax transaction.
            CalculateTaxAmount(TaxCode);
        }

        public UITaxTransactionComponentList TaxComponents
        {
            get
            {
                return TaxTransaction == null ? null : TaxTransaction.Component;
            }
        }

        #region IUITaxInfomationListItem

        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            get
            {
                // Reads the business object's amount, which is net of tax in both modes.
                return AmountMutable.Value;
            }
        }

        public virtual void CalculateTaxableAmount()
        {
            if (!IsTaxExclusive)
            {
                // Inclusive mode stores the net: a displayed 115 less effective tax of 15 leaves
                // 100; in exclusive mode the amount is already net.
                BusinessObject.Amount.Value = Amount - (BusinessObject.TaxTransaction != null ? BusinessObject.TaxTransaction.EffectiveTaxAmount.Value : decimal.Zero);
            }
        }

        protected virtual decimal GetTaxBasisAmount()
        {
            // Uses the rounded displayed amount, which includes tax in inclusive mode.
            return Amount;
        }

        #endregion IUITaxInfomationListItem

        protected override IEnumerable<IUIValidationResult>ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var result = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            // Only TaxCode gets the extra check; any other property returns the base results
            // unchanged.
            if (wrappedPropertyName != ObjectDescriber.GetName(() => TaxCode))
            {
                return result;
            }

            // A foreign-currency sale rejects tax codes whose calculation method is not allowed
            // for foreign transactions; with no tax code, null is passed to that check.
            if (ParentSale.ForeignCurrencyId.HasValue && TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
            {
                result.Add(
                    new UIValidationResult(
                        this,
                        ObjectDescriber.GetName(() => TaxCode),
                        Severity.Error,
                        UIValidationCode.TaxCodeIsNotAllowedForForeignTransaction));
            }
            return result;
        }

        ///<summary>
        /// Intended for UI StubImpl auto-mapping only and is not called from UI Logic.
        /// </summary> 
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if ((mapping != null) && (mapping.MappedType == typeof(UITaxTransaction)))
            {
                // Properties mapped onto UITaxTransaction resolve against this line's tax
                // transaction.
                return TaxTransaction;
            }
            return base.GetObjectByMapping(mapping);
        }
        
        #region Foreign stuff

        public virtual decimal AmountForeign
        {
            get
            {
                // I don't want to call GetLineValues() here because it creates new line instance in earlier calls, 
                // which reduces performance. Round locally
                return Decimal.Round(_amountForeign, 2, MidpointRounding.AwayFromZero);
            }
            set
            {
                if (!ParentSale.ForeignCurrencyId.HasValue)
                {
                    // Without a foreign currency the foreign amount is cleared.
                    BusinessObject.AmountForeign = null;
                    _amountForeign = default(decimal);
                    // _amount cannot be set to zero here.
                }
                else
                {
                    // NOTE: We need to round the value to stop spilling the digit since BusinessObject.AmountForeign is decimal? type and it does not hold arbitrary length.
                    // There are some scenarios that we are not able to update the UI since we got a mismatched AmountForeign and the entered one.
                    // We should never do re-calculation to AmountForeign. But I'm not sure why we need to roudning it here too 
                    // since service level does the same stuff.
                    _amountForeign = RoundingUtility.RoundLocalCurrency(value);
                    // In inclusive mode with tax, the business foreign amount is not set from the
                    // entered gross; that gross goes to the tax service in CalculateTaxAmount
                    // instead.
                    if (IsTaxExclusive || BusinessObject.TaxTransaction == null)
                    {
                        BusinessObject.AmountForeign = _amountForeign;
                    }
                }

                // Skipped while IsTaxExclusive is re-expressing amounts.
                if (_calcTax)
                {
                    CalculateTaxAmount();
                }
                InvokeUIPropertyChanged(nameof(AmountForeign));
                // Runs even when the recalculation is suspended, so the local amount always
                // follows the foreign one.
                CalculateLocalAmountFromForeignAmount();
            }
        }

        public void CalculateLocalAmountFromForeignAmount()
        {
            if (!ParentSale.ForeignCurrencyId.HasValue)
            {
                return;
            }

            // A missing exchange rate is treated as 1.
            decimal exchangeRate = ParentSale.CurrencyExchangeRate.GetValueOrDefault(1);

            // Derives the local net from the converted foreign gross so the local net plus local
            // tax matches it: foreign net 200, foreign tax 30, rate 2 gives round(230 / 2) = 115,
            // less local tax 15 = 100.
            if (IsTaxExclusive)
            {
                // see document VALNEVIK.Huxley_Design_-_Foreign_Currency_Handling_v2.2 > At E
                _amount =
                RoundingUtility.RoundLocalCurrency(
                    (BusinessObject.AmountForeign.GetValueOrDefault(decimal.Zero) + TaxAmountForeign) / exchangeRate) -
                TaxAmount;
                AmountMutable.Value = _amount;
            }
            else
            {
                // Inclusive mode converts the gross for display (230 at rate 2 gives 115) and the
                // business object's foreign net for the business amount.
                _amount = RoundingUtility.RoundLocalCurrency(_amountForeign / exchangeRate);
                AmountMutable.Value = RoundingUtility.RoundLocalCurrency(BusinessObject.AmountForeign.GetValueOrDefault(decimal.Zero) / exchangeRate);
            }

            // Only Amount is announced here; the AmountForeign setter announces its own change.
            InvokeUIPropertyChanged(nameof(Amount));
        }
        #endregion Foreign stuff
    }
}
