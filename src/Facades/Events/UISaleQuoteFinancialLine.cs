/*
 * Wraps a sale quote financial line for the UI, keeping display amounts in _amount and
 * _amountForeign. For tax-inclusive lines with tax, those display amounts include the tax while
 * the business object's Amount does not. Setting Account, Amount, AmountForeign or TaxCode leads
 * to CalculateTaxAmount. That method asks a local tax service to recompute tax on the parent sale
 * and injects the returned sale back into the parent. The _calcTax flag pauses that recalculation
 * while IsTaxExclusive converts amounts between modes. SetupFinancialLine seeds the cached amounts
 * without side effects, and OnBusinessObjectChanging drops cached account and job wrappers whose
 * ids no longer match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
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
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISaleQuoteFinancialLine
            : UISaleQuoteLineBase, IUIObject<ISaleQuoteFinancialLine>, IUITaxInfomationListItem, IUIFinancialLine,
              IUIFinancialLineAccount
    {
        /// <summary>
        /// Foreign-currency counterpart of _amount; the setter rounds before storing, but
        /// SetupFinancialLine stores it unrounded, so reads round again.
        /// </summary>
        private decimal _amountForeign;

        #region Fields

        private UIAccount _account;
        /// <summary>
        /// Local display amount; for an inclusive line with tax it includes the tax, so it can
        /// differ from BusinessObject.Amount.
        /// </summary>
        private decimal _amount;
        private UIJobLookup _job;

        private DateTime _dateOccurred;
        private bool _isTaxExclusive;
        /// <summary>
        /// While false, the Amount and AmountForeign setters skip CalculateTaxAmount; only
        /// IsTaxExclusive clears it, for the length of a mode switch.
        /// </summary>
        private bool _calcTax = true;
        /// <summary>
        /// Supplies the UITaxTransaction for the business object's transaction;
        /// OnBusinessObjectChanging hands it each newly injected transaction.
        /// </summary>
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

        #endregion

        #region Constructors

        public UISaleQuoteFinancialLine()
        {
        }

        public UISaleQuoteFinancialLine(ISaleQuoteFinancialLine saleQuoteLine)
                : base(saleQuoteLine)
        {
        }

        #endregion

        #region IUIObject<ISaleQuoteFinancialLine> Members

        public new ISaleQuoteFinancialLine BusinessObject
        {
            get { return (ISaleQuoteFinancialLine)base.BusinessObject; }
        }

        public void InjectBusinessObject(ISaleQuoteFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        #region Public Members

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                // Built lazily from AccountId; with no id it stays null, so each read checks the
                // id again.
                if (_account == null)
                {
                    if (BusinessObject.AccountId.HasValue)
                    {
                        _account =
                                BuildUIObject
                                <IAccountService, IAccount, UIAccount>(
                                    BusinessObject.AccountId);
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
                        BusinessObject.AccountId = value.Id;
                        // Freight lines are excluded, so an account change leaves their tax code
                        // as it is.
                        if (!(BusinessObject is ISaleQuoteFreightLine))
                        {
                            // Set the account's linked tax code to this line item
                            // (Use the Sale's tax code if one is set).
                            TaxCode = _parentSale.CustomerTaxCode ?? value.LinkedTaxCode;
                        }
                    }
                    else
                    {
                        // Amount = 0 recalculates tax with the current code (when _calcTax is on),
                        // then TaxCode = null clears the transaction.
                        BusinessObject.AccountId = null;
                        Job = null;
                        Amount = 0;
                        TaxCode = null;
                    }
                }
            }
        }

        /// <summary>
        /// When setting the default account, do not set the tax code automatically (even if account is dirty).
        /// </summary>
        public void SetDefaultAccount(int? accountId)
        {
            // Compares the stored id rather than the cached wrapper, and clears _account so the
            // Account getter rebuilds it from the new id.
            int? currentAccount = BusinessObject.AccountId;
            if (currentAccount != accountId)
            {
                _account = null;
                BusinessObject.AccountId = accountId;
                // Do not set the tax code automatically.
            }
        }

        public string AccountName
        {
            get { return Account != null ? Account.AccountName : string.Empty; }
        }

        /// <summary>
        /// Returns the UIMutableAmount that is mapped to the business entity's Amount property,
        /// i.e. the value that is injected into the business object.
        /// </summary>
        public IUIMutableAmount AmountMutable
        {
            get
            {
                return BuildUIObject
                        <IMutableAmount, UIMutableAmount>
                        (BusinessObject.Amount); // DO NOT WRAP THIS
            }
        }

        [MultiCurrencyAmountMapping("Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public virtual decimal Amount
        {
            // Reads are rounded to local currency precision even though the setter stores the raw
            // value.
            get { return RoundingUtility.RoundLocalCurrency(_amount); }
            set
            {
                // An unchanged value returns early, so re-setting the same amount triggers no tax
                // recalculation.
                if (_amount == value)
                {
                    return;
                }

                _amount = value;

                // On an exclusive line the entered amount is the taxable amount, written to the
                // business object before tax is computed on it.
                if (IsTaxExclusive)
                {
                    AmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                }

                // Inclusive lines pass this gross display amount to the tax service; exclusive
                // lines let it work from the stored business amount.
                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                // Recalc if tax is inclusive. 
                if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                {
                    // With no tax transaction there is no tax to split out, so entering 110 on an
                    // inclusive line stores 110 as the business amount.
                    AmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                }
            }
        }

        public virtual decimal AmountForeign
        {
            // Foreign amounts use fixed two-place rounding with midpoints away from zero, e.g.
            // 10.005 reads as 10.01.
            get { return decimal.Round(_amountForeign, 2, MidpointRounding.AwayFromZero); }
            // Unlike Amount there is no unchanged-value check, so every assignment recalculates
            // tax and the local amount.
            set
            {
                value = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                _amountForeign = value;

                if (IsTaxExclusive)
                {
                    BusinessObject.AmountForeign = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                // Recalc if tax is inclusive.
                if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                {
                    BusinessObject.AmountForeign = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                // Nullify amount foreign if not transacting foreign.
                if (!ParentSale.ForeignCurrencyId.HasValue)
                {
                    BusinessObject.AmountForeign = null;
                }

                InvokeUIPropertyChanged("AmountForeign");

                // Runs last so the local amount is derived after tax and the business foreign
                // amount are settled.
                CalculateLocalAmountFromForeignAmount();
            }
        }

        /// <summary>
        /// Derives the local amount from the foreign one using the parent sale's exchange rate,
        /// treating a missing rate as 1; does nothing unless the sale has a foreign currency.
        /// </summary>
        public void CalculateLocalAmountFromForeignAmount()
        {
            if (!ParentSale.ForeignCurrencyId.HasValue)
            {
                return;
            }

            decimal exchangeRate = ParentSale.CurrencyExchangeRate ?? 1;

            if (IsTaxExclusive)
            {
                // Converts foreign amount plus foreign tax as one gross and subtracts local tax,
                // so local amount plus tax matches the converted gross; e.g. foreign 100 + 10 tax
                // at rate 2 gives 55, minus local tax 5, leaving 50.
                _amount = RoundingUtility.RoundLocalCurrency(
                        ((BusinessObject.AmountForeign ?? 0) + TaxAmountForeign) / exchangeRate) - TaxAmount;
                AmountMutable.Value = _amount;
            }
            else
            {
                // The inclusive display amount and the business object's taxable amount are each
                // converted separately from their own foreign values.
                _amount = RoundingUtility.RoundLocalCurrency(_amountForeign / exchangeRate);
                AmountMutable.Value = RoundingUtility.RoundLocalCurrency((BusinessObject.AmountForeign ?? 0) / exchangeRate);
            }

            InvokeUIPropertyChanged("Amount");
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            get
            {
                // Built lazily from JobId; the lookup is called even when JobId is null, and a
                // null result is looked up again on the next read.
                return _job ?? (_job = BuildLookup<UIJobLookup, Presentation.API.PresentationEntities.IJobLookup>(
                        BusinessObject.JobId));
            }
            set
            {
                // There is no change check, so every assignment rewrites JobId.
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
                // Null only when there is no business object; otherwise the wrapper supplies the
                // UI object for the current business transaction.
                return BusinessObject == null
                               ? null
                               : _taxTransactionWrapper.GetUITaxTransaction(this,
                                                                            BusinessObject.TaxTransaction);
            }
        }

        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public virtual UITaxCode TaxCode
        {
            get
            {
                // Checking the business transaction first gives null without going through the
                // wrapper.
                if (BusinessObject.TaxTransaction == null)
                {
                    return null;
                }

                return TaxTransaction.TaxCode;
            }
            set
            {
                // Assigning the code the transaction already has does nothing; a different code
                // recomputes tax and raises a TaxCode change.
                if (value != null)
                {
                    // if the transaction is null or the tax codes don't match
                    if (BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != value.Id)
                    {
                        CalculateTaxAmount(value);
                    }
                }
                else
                {
                    // Clear the tax code and tax component.
                    CalculateTaxAmount(null);
                }
            }
        }

        [MultiCurrencyAmountMapping(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxAmount
        {
            // Tax totals read as zero without a transaction, so callers can add them without null
            // checks.
            get { return TaxTransaction != null ? TaxTransaction.TotalAmount.Value : decimal.Zero; }
        }

        public decimal TaxAmountForeign
        {
            get { return TaxTransaction != null ? TaxTransaction.TotalAmountForeign : decimal.Zero; }
        }

        public DateTime DateOccurred
        {
            get { return _dateOccurred; }
            // Stored with unspecified kind, dropping any UTC or local marking from the value
            // passed in.
            set { _dateOccurred = DateUtility.ToKind(value, DateTimeKind.Unspecified); }
        }

        public bool IsCollected
        {
            get { return true; }
        }

        /// <summary>
        /// Hook called before the mode flips, with the current local tax and the new mode; empty
        /// here.
        /// </summary>
        protected virtual void PreIsTaxExclusiveSet(decimal taxAmount, bool changeIsExlusiveTo)
        {
        }

        public bool IsTaxExclusive
        {
            get { return _isTaxExclusive; }
            set
            {
                if (value != _isTaxExclusive)
                {
                    // Tax is paused so the setters below only move amounts; the existing
                    // transaction is kept and no recalculation follows the switch.
                    _calcTax = false;

                    // BusinessObject.Amount is the taxable amount in both modes, so it is the
                    // starting point for either direction.
                    decimal localAmount = BusinessObject.Amount.Value;
                    decimal localTaxAmount = TaxTransaction == null
                                                     ? decimal.Zero
                                                     : TaxAmount;
                    decimal foreignAmount = BusinessObject.AmountForeign ?? 0;
                    decimal foreignTaxAmount = TaxTransaction == null
                                                       ? decimal.Zero
                                                       : TaxAmountForeign;

                    PreIsTaxExclusiveSet(localTaxAmount, value);

                    _isTaxExclusive = value;

                    // Going inclusive shows the gross: an exclusive line of 100 with 10 tax now
                    // shows 110. The business amount stays 100 because a transaction exists.
                    if (!value)
                    {
                        if (IsForeignSale)
                        {
                            AmountForeign = foreignAmount + foreignTaxAmount;
                        }
                        else
                        {
                            Amount = localAmount + localTaxAmount;
                        }
                    }
                    else
                    {
                        // Going exclusive, the display amount becomes the taxable amount, so an
                        // inclusive 110 line with 10 tax shows 100.
                        if (IsForeignSale)
                        {
                            AmountForeign = foreignAmount;
                        }
                        else
                        {
                            Amount = localAmount;
                        }
                    }
                    _calcTax = true;
                }
            }
        }

        protected virtual void CalculateTaxAmount(UITaxCode taxCode)
        {
            // A null code always counts as a change because it clears the transaction.
            bool changedTransaction = taxCode != null
                                              ? (BusinessObject.TaxTransaction == null
                                                 || BusinessObject.TaxTransaction.TaxCodeId != taxCode.Id)
                                              : true;
            ITaxCode newTaxCode = null;

            if (taxCode != null)
            {
                newTaxCode = taxCode.BusinessObject;
            }
            else
            {
                // Once cleared, the TaxCode getter returns null.
                BusinessObject.TaxTransaction = null;
            }

            IDictionary<int, ITaxCode> taxCodes = Context.GetCachedItemMap<ITaxCode>();
            // The service addresses the line by its position in the parent's list; IndexOf gives
            // -1 if the line is not in that list.
            int lineNumber = _parentSale.BusinessObject.Lines.IndexOf(BusinessObject);

            // Inclusive lines also pass the gross display amount, in foreign currency for foreign
            // sales; exclusive lines rely on the line's stored amount.
            ISaleQuote newSaleOrderFromTax =
                IsTaxExclusive
                    ? SaleQuoteTaxServiceLocal.SetTaxLocally(
                            _parentSale.BusinessObject, lineNumber,
                            newTaxCode, taxCodes)
                    : SaleQuoteTaxServiceLocal.SetTaxLocally(
                            _parentSale.BusinessObject, lineNumber,
                            newTaxCode, ParentSale.BusinessObject.IsForeignSale
                                                ? AmountForeign
                                                : Amount,
                            taxCodes);

            if (IsTaxExclusive)
            {
                CalculateLocalAmountFromForeignAmount();
            }

            // If the transaction has changed, then fire a PSC event on TaxCode.
            if (changedTransaction)
            {
                // The TaxCode change is raised before the recomputed sale is injected into the
                // parent.
                InvokeUIPropertyChanged("TaxCode");
            }

            // The recomputed sale replaces the parent's business object while keeping the parent's
            // dirty state.
            _parentSale.InjectBusinessObjectRetainingIsDirty(newSaleOrderFromTax);
        }

        private ISaleQuoteServiceLocalTax SaleQuoteTaxServiceLocal
        {
            get
            {
                // A new local tax service is created from the context on each access.
                return ((IServiceCreator)Context).CreateService<ISaleQuoteServiceLocalTax>(false);
            }
        }

        /// <summary>
        /// Writes fields directly, bypassing the setters, so no tax recalculation, business object
        /// writes or change events happen.
        /// </summary>
        internal void SetupFinancialLine(DateTime dateOccurred, bool isTaxExclusive,
                                         ISaleQuoteFinancialLine line, bool isForeign, decimal currencyExchangeRate)
        {
            _dateOccurred = dateOccurred;
            _isTaxExclusive = isTaxExclusive;

            // Populate binded values - Tax inclusive amounts
            _amountForeign = line.AmountForeign ?? 0;
            _amount = line.Amount.Value;

            // Update Amount to the inclusive tax amount
            // as the UI should never expose tax exclusive amounts to the user.
            if (line.TaxTransaction != null && !IsTaxExclusive)
            {
                // Inclusive lines show gross amounts, e.g. a stored 100 with effective tax 10
                // seeds _amount as 110.
                _amountForeign = (line.AmountForeign ?? 0)
                                 + line.TaxTransaction.EffectiveTaxAmountForeign;
                _amount = line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
            }
        }

        /// <summary>
        /// Cached account and job wrappers are kept only while their ids match the incoming line;
        /// the casts expect the incoming object to be a financial line.
        /// </summary>
        protected override void OnBusinessObjectChanging(ISaleQuoteLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);

            if (_account != null)
            {
                if (_account.Id != ((ISaleQuoteFinancialLine)objectToInject).AccountId)
                {
                    _account = null;
                }
            }

            if (_job != null)
            {
                if (_job.Id != ((ISaleQuoteFinancialLine)objectToInject).JobId)
                {
                    _job = null;
                }
            }

            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(((ISaleQuoteFinancialLine)objectToInject).TaxTransaction);
        }

        #endregion

        public void CalculateTaxAmount()
        {
            // With no current code this clears the transaction.
            CalculateTaxAmount(TaxCode);
        }

        public UITaxTransactionComponentList TaxComponents
        {
            get
            {
                return TaxTransaction != null ? TaxTransaction.Component : null;
            }
        }

        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            // Tax lists see the business object's taxable amount, not the display amount.
            get { return AmountMutable.Value; }
        }

        /// <summary>
        /// Sets the business amount to the display amount minus effective tax, e.g. 110 - 10 = 100;
        /// exclusive lines already hold the taxable amount.
        /// </summary>
        public virtual void CalculateTaxableAmount()
        {
            // Tax inclusive lines only.
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount - (BusinessObject.TaxTransaction != null ? BusinessObject.TaxTransaction.EffectiveTaxAmount.Value : decimal.Zero);
            }
        }

        protected virtual decimal GetTaxBasisAmount()
        {
            return Amount;
        }

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping != null)
            {
                // Mappings aimed at UITaxTransaction resolve to the wrapped transaction so its
                // properties can be bound.
                if (mapping.MappedType == typeof(UITaxTransaction))
                {
                    return TaxTransaction;
                }
            }
            return base.GetObjectByMapping(mapping);
        }

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            // When TaxCode is validated on a foreign-currency sale and its code's calculation
            // method is not allowed for foreign transactions, an error is added to the base
            // results. A missing code passes null to that check.
            List<IUIValidationResult> missingOutClasses = (base.ExtendUIValidationResults(results, wrappedPropertyName)).ToList();
            if (wrappedPropertyName == ObjectDescriber.GetName<UITaxCode>(() => TaxCode))
            {
                if (ParentSale.ForeignCurrencyId.HasValue && TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
                {
                    missingOutClasses.Add(new UIValidationResult(this, ObjectDescriber
                                                                      .GetName<UITaxCode>(() => TaxCode),
                                                                      Severity.Error,
                                                                      UIValidationCode.CodeMustUseTaxRateForForeignTransactionMessage));
                }
            }
            return missingOutClasses;
        }
    }
}
