/*
 * Presents a purchase order financial line to the UI, caching account, job, amounts and a tax
 * transaction wrapper over the underlying line and its parent purchase. The Amount and
 * AmountForeign setters write net amounts into the business object and then recalculate tax
 * through the local purchase order tax service. That service returns a new purchase, which is
 * injected back into the parent. For foreign purchases the local amount is derived by dividing the
 * foreign amount by the parent's exchange rate. Switching the tax-exclusive flag or the currency
 * feeds the amounts back through these setters. Validation of TaxCode adds a check that the code
 * is allowed for foreign transactions.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Events;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.UI.Resources;
using VALNEVIK.Huxley.UI.Resources.MessageCenter.Validation;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Reflection;

#endregion

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    /// <summary>
    /// Represents a financial line for a purchase order.
    /// </summary>
    public class UIPurchaseOrderFinancialLine : UIPurchaseOrderLineBase, IUIObject<IPurchaseOrderFinancialLine>, IUITaxInfomationListItem, IUIFinancialLine, IUIFinancialLineAccount
    {
        #region Params

        /// <summary>
        /// Typed copy of BusinessObject, refreshed in OnBusinessObjectChanged; Account, Job and
        /// TaxCode read and write the line through it.
        /// </summary>
        private IPurchaseOrderFinancialLine _financeLine;

        /// <summary>
        /// _account and _job are lazy caches, rebuilt from the line's ids on first read and dropped
        /// when an injected line carries different ids.
        /// </summary>
        private UIAccount _account;
        /// <summary>
        /// _amount and _amountForeign hold the figures shown to the user. SetupFinancialLine makes
        /// them gross (line amount plus tax) for a non-exclusive line with tax, while the business
        /// object keeps the net amount.
        /// </summary>
        private decimal _amount;
        private decimal _amountForeign;
        private UIJobLookup _job;
        private DateTime _dateOccurred;
        private bool _isTaxExclusive;
        /// <summary>
        /// Cleared by IsTaxExclusive while it re-feeds amounts, so the Amount and AmountForeign
        /// setters skip tax recalculation during that switch.
        /// </summary>
        private bool _calcTax = true;

        /// <summary>
        /// OnBusinessObjectChanging hands it each incoming line's tax transaction; TaxTransaction
        /// reads the UI object through it.
        /// </summary>
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

        #endregion Params

        public UIPurchaseOrderFinancialLine()
        {
        }

        public UIPurchaseOrderFinancialLine(IPurchaseOrderFinancialLine purchaseOrderLine)
            : base(purchaseOrderLine)
        {
            
        }

        #region Override

        /// <summary>
        /// Resolves the service from Context on every read and hides the base member of the same
        /// name.
        /// </summary>
        private new IPurchaseOrderServiceLocalTax PurchaseOrderTaxServiceLocal
        {
            get { return Context.CreateService<IPurchaseOrderServiceLocalTax>(false); }
        }

        /// <summary>
        /// Runs before the new line is injected, so cached account and job survive only when the
        /// incoming line has the same ids.
        /// </summary>
        protected override void OnBusinessObjectChanging(IPurchaseOrderLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);

            if (_account != null && _account.Id != ((IPurchaseOrderFinancialLine)objectToInject).AccountId)
            { 
                _account = null;
            }

            if (_job != null && _job.Id != ((IPurchaseOrderFinancialLine)objectToInject).JobId)
            {
                _job = null;
            }
           
            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(((IPurchaseOrderFinancialLine)objectToInject).TaxTransaction);
        }

        protected override void OnBusinessObjectChanged()
        {
            base.OnBusinessObjectChanged();
            // Set after the base has switched objects, so it follows the newly injected line.
            _financeLine = BusinessObject;
        }

        #endregion

        #region IUIFinancialLine Implementation

        #region General

        public new IPurchaseOrderFinancialLine BusinessObject
        {
            get { return base.BusinessObject as IPurchaseOrderFinancialLine; }
        }

        public void InjectBusinessObject(IPurchaseOrderFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        #endregion

        #region IUIFinancialLineAccount Members

        #region Account

        public void InjectUIAccount(UIAccount account)
        {
            // Only the cache is set; the line's AccountId is left as it is.
            _account = account;
        }

        [BusinessEntityPropertyMapping("AccountId")]
        public UIAccount Account
        {
            get
            {
                // Built on first read from the line's AccountId through the account service; stays
                // null while the line has no account.
                if (_account == null && _financeLine.AccountId.HasValue)
                {
                    _account = this.BuildUIObject<IAccountService, IAccount, UIAccount>(_financeLine.AccountId);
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

                        // For lines other than freight lines, choosing an account also sets the
                        // tax code. The parent's supplier tax code wins; otherwise the account's
                        // linked tax code is used.
                        if (!(BusinessObject is IPurchaseOrderFreightLine))
                        {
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
                        // Clearing the account also clears the job, zeroes the amount and removes
                        // the tax code, each through its setter, so these assignments can
                        // recalculate tax.
                        _financeLine.AccountId = null;
                        Job = null;
                        Amount = 0;
                        TaxCode = null;
                    }
                }
            }
        }

        #endregion Account

        /// <summary>
        /// Bypasses the Account setter, so no tax code, job or amount changes. The cache is dropped
        /// so that the next read rebuilds it from the new id.
        /// </summary>
        public void SetDefaultAccount(int? accountId)
        {
            if (accountId != BusinessObject.AccountId)
            {
                _account = null;
                BusinessObject.AccountId = accountId;
            }
        }

        public string AccountName
        {
            get { return Account != null ? Account.AccountName : string.Empty; }
        }

        #endregion IUIFinancialLineAccount Members

        #region IAmountsLine Implementation

        public IUIMutableAmount AmountMutable
        {
            // A new wrapper around BusinessObject.Amount is built on each read; the setters below
            // write the net amount through it.
            get { return this.BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); }
        }

        [MultiCurrencyAmountMapping("Amount")]
        [BusinessEntityPropertyMapping("Amount")]
        public virtual decimal Amount
        {
            // The field keeps full precision and only reads are rounded, midpoint away from zero;
            // for example, 10.005 reads as 10.01.
            get { return decimal.Round(_amount, 2, MidpointRounding.AwayFromZero); }
            set
            {
                // Reassigning the same value returns early, so no tax is recalculated.
                if (_amount == value)
                {
                    return;
                }
                _amount = value;

                // Foreign purchase: the net amount is written and the setter returns without
                // recalculating tax. Exclusive stores the value as is; inclusive subtracts current
                // tax, e.g. 110 with TaxAmount 10 stores 100.
                if (ParentPurchase.BusinessObject.IsForeignPurchase)
                {
                    AmountMutable.Value = decimal.Round(IsTaxExclusive ? value : value - TaxAmount, 2, MidpointRounding.AwayFromZero);
                    return;
                }

                // The tax-exclusive SetTaxLocally call is passed no amount, so the net must
                // already be on the line before tax is recalculated.
                if (IsTaxExclusive)
                {
                    AmountMutable.Value = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                // With no tax transaction there is nothing to remove, so an inclusive amount is
                // stored unchanged as the net.
                if (!IsTaxExclusive && (BusinessObject.TaxTransaction == null))
                {
                    AmountMutable.Value = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Runs after the base handler. Local to foreign copies Amount into AmountForeign. Foreign
        /// to local moves the foreign figure into Amount after zeroing AmountForeign. Foreign to
        /// foreign only re-derives the local amount at the current rate, without recomputing tax.
        /// </summary>
        public override void OnCurrencyChanged(bool wasLocalCurrency, bool isLocalCurrency)
        {
            base.OnCurrencyChanged(wasLocalCurrency, isLocalCurrency);
            if (wasLocalCurrency && !isLocalCurrency)
            {
                AmountForeign = Amount;
            }

            if ((!wasLocalCurrency) && isLocalCurrency)
            {
                var originalAmountForeign = AmountForeign;
                AmountForeign = 0;
                Amount = originalAmountForeign;
            }

            if (!wasLocalCurrency && !isLocalCurrency)
            {
                CalculateLocalAmountFromForeignAmount();
            }
        }

        public virtual decimal AmountForeign
        {
            get { return decimal.Round(_amountForeign, 2, MidpointRounding.AwayFromZero); }
            set
            {
                // Unlike _amount, this field is rounded on write.
                _amountForeign = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                if (IsTaxExclusive)
                {
                    BusinessObject.AmountForeign = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                if (!IsTaxExclusive && (BusinessObject.TaxTransaction == null))
                {
                    BusinessObject.AmountForeign = decimal.Round(value, 2, MidpointRounding.AwayFromZero);
                }

                // Without a foreign currency on the parent, the business object's foreign amount
                // is cleared, overriding the writes above.
                if (!ParentPurchase.ForeignCurrencyId.HasValue)
                {
                    BusinessObject.AmountForeign = null;
                }

                InvokeUIPropertyChanged("AmountForeign");

                // Ends by re-deriving the local amount, which returns early when the parent has no
                // foreign currency.
                CalculateLocalAmountFromForeignAmount();
            }
        }

        /// <summary>
        /// Divides foreign by the parent's exchange rate, which defaults to 1 when unset, rounding
        /// with RoundLocalCurrency. Exclusive: local net = round((foreign net + foreign tax) /
        /// rate) − TaxAmount; for example, net 100, tax 10, rate 2 gives 55 − TaxAmount. Inclusive:
        /// the displayed amount is the displayed foreign gross over the rate, and the stored amount
        /// is the foreign net over the rate.
        /// </summary>
        public void CalculateLocalAmountFromForeignAmount()
        {
            if (!ParentPurchase.ForeignCurrencyId.HasValue)
            {
                return;
            }

            var currencyExcRate = ParentPurchase.CurrencyExchangeRate ?? 1;

            if (IsTaxExclusive)
            {
                _amount = RoundingUtility.RoundLocalCurrency(
                    ((BusinessObject.AmountForeign ?? 0) + TaxAmountForeign)/currencyExcRate) - TaxAmount;

                // In the tax-exclusive case the displayed and stored amounts are the same net
                // figure.
                AmountMutable.Value = _amount;
            }
            else
            {
                _amount = RoundingUtility.RoundLocalCurrency(_amountForeign/currencyExcRate);
                AmountMutable.Value = RoundingUtility.RoundLocalCurrency(
                    (BusinessObject.AmountForeign ?? 0)/currencyExcRate);
            }

            // _amount was written directly rather than through the setter, so the change
            // notification is raised here.
            InvokeUIPropertyChanged("Amount");
        }

        #endregion IAmountsLine Implementation

        #region Job

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            get
            {
                // Built on first read from the line's JobId; null while the line has no job.
                if (_job == null && _financeLine.JobId.HasValue)
                {
                    _job = this.BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId);
                }

                return _job;
            }

            set
            {
                // Always replaces the cache and keeps the line's JobId in step, null when the job
                // is cleared.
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
        #endregion

        #region Tax
        [BusinessEntityPropertyMapping("TaxTransaction")]
        public UITaxTransaction TaxTransaction
        {
            get
            {
                if (BusinessObject != null)
                {
                    // The wrapper is given the line's current tax transaction on every read.
                    return _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
                }
                return null;
            }
        }

        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMapping(typeof(UITaxTransaction), "Component")]
        public virtual UITaxCode TaxCode
        {
            // Null while the line has no tax transaction.
            get { return _financeLine.TaxTransaction != null ? TaxTransaction.TaxCode : null; }
            set
            {
                // A non-null code recalculates only when it differs from the line's current code;
                // null always clears the tax and recalculates.
                if (value != null)
                {
                    if (_financeLine.TaxTransaction == null ||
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
                // Zero when the line has no tax transaction; TaxAmountForeign below follows the
                // same rule.
                return TaxTransaction != null ? TaxTransaction.TotalAmount.Value : 0;
            }
        }

        public decimal TaxAmountForeign
        {
            get
            {
                return TaxTransaction != null ? TaxTransaction.TotalAmountForeign : 0;
            }
        }

        #endregion Tax

        public DateTime DateOccurred
        {
            get { return _dateOccurred; }
            set { _dateOccurred = value.ToKind(DateTimeKind.Unspecified); }
        }

        public bool IsCollected
        {
            get { return true; }
        }

        /// <summary>
        /// Line amounts and current tax are captured before the flag flips, then fed back through
        /// the setters with tax recalculation off. Going to inclusive assigns the gross, e.g. net
        /// 100 + tax 10 gives 110. Going to exclusive assigns the stored net. Foreign purchases use
        /// the foreign figures.
        /// </summary>
        public bool IsTaxExclusive
        {
            get { return _isTaxExclusive; }
            set
            {
                if (value != _isTaxExclusive)
                {
                    _calcTax = false;
                    bool foreign = ParentPurchase.BusinessObject.IsForeignPurchase;
                    decimal lineAmount = BusinessObject.Amount.Value;
                    decimal curVal = TaxTransaction == null ? 0 : TaxAmount;
                    decimal lineAmountForeign = BusinessObject.AmountForeign ?? 0;
                    decimal curValForeign = TaxTransaction == null ? 0 : TaxAmountForeign;

                    // Subclass hook, called while the old flag and amounts are still in place.
                    PreIsTaxExclusiveSet(value);

                    _isTaxExclusive = value;

                    if (!value)
                    {
                        if (foreign)
                        {
                            AmountForeign = lineAmountForeign + curValForeign;
                        }
                        else
                        {
                            Amount = lineAmount + curVal;
                        }
                    }
                    else
                    {
                        if (foreign)
                        {
                            AmountForeign = lineAmountForeign;
                        }
                        else
                        {
                            Amount = lineAmount;
                        }
                    }
                    // Re-enabled so that later amount edits recalculate tax again.
                    _calcTax = true;
                }
            }
        }

        protected virtual void PreIsTaxExclusiveSet(bool changeIsExlusiveTo)
        {
        }

        /// <summary>
        /// Passes the whole parent purchase, this line's index in its Lines and the new code to the
        /// local tax service, then injects the returned purchase into the parent, keeping its dirty
        /// state. A null code first removes the line's tax transaction. Exclusive lines use the
        /// overload without an amount; inclusive lines pass the displayed gross, foreign or local
        /// as the purchase requires.
        /// </summary>
        protected virtual void CalculateTaxAmount(UITaxCode taxCode)
        {
            var refreshUI = taxCode == null || BusinessObject.TaxTransaction == null || BusinessObject.TaxTransaction.TaxCodeId != taxCode.Id; //This is a hack to check for change of the tax code
            ITaxCode newTaxCode = null;
            if (taxCode != null)
            {
                newTaxCode = taxCode.BusinessObject;
            }
            else
            {
                BusinessObject.TaxTransaction = null;
            }
            var itemCache = Context.GetCachedItemMap<ITaxCode>();
            var index = _parentPurchase.BusinessObject.Lines.IndexOf(BusinessObject);
            var purchase = (IsTaxExclusive)
                               ? PurchaseOrderTaxServiceLocal.SetTaxLocally(_parentPurchase.BusinessObject, index,
                                                                            newTaxCode, itemCache)
                               : PurchaseOrderTaxServiceLocal.SetTaxLocally(_parentPurchase.BusinessObject,
                                                                            index, newTaxCode,
                                                                            ParentPurchase.BusinessObject
                                                                                .IsForeignPurchase
                                                                                ? AmountForeign
                                                                                : Amount, itemCache);

             // Tax-exclusive lines then re-derive their local amount from the foreign amount.
             if (IsTaxExclusive)
             {
                 CalculateLocalAmountFromForeignAmount();
             }

            // refreshUI was computed before the transaction was cleared or replaced, so it
            // reflects whether the code changed.
            if (refreshUI)
            {
                InvokeUIPropertyChanged("TaxCode");
            }

            _parentPurchase.InjectBusinessObjectRetainingIsDirty(purchase);
        }

        /// <summary>
        /// Fields are set directly, so no setter runs, no tax is recalculated and no change is
        /// raised. For an inclusive line with tax, the displayed amounts become net plus effective
        /// tax, e.g. 100 + 10 = 110; otherwise they equal the line amounts, with foreign defaulting
        /// to 0.
        /// </summary>
        internal void SetupFinancialLine(DateTime dateOccurred, bool IsTaxExclusive, IPurchaseOrderFinancialLine line,
                                         bool isForeign, decimal currencyExchangeRate)
        {
            _dateOccurred = dateOccurred;
            _isTaxExclusive = IsTaxExclusive;

            _financeLine = line;

            _amountForeign = line.AmountForeign ?? 0;
            _amount = line.Amount.Value;

            if ((line.TaxTransaction == null) || (IsTaxExclusive))
            {
                return;
            }

            _amountForeign = (line.AmountForeign ?? 0) + line.TaxTransaction.EffectiveTaxAmountForeign;
            _amount = line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
        }

        /// <summary>
        /// The current code matches the line's own code, so no TaxCode notification is raised
        /// unless the line has no code.
        /// </summary>
        public void CalculateTaxAmount()
        {
            this.CalculateTaxAmount(this.TaxCode);
        }

        public UITaxTransactionComponentList TaxComponents
        {
            get { return TaxTransaction != null ? TaxTransaction.Component : null; }
        }

        /// <summary>
        /// The tax list uses the business object's net amount, not the displayed gross.
        /// </summary>
        [MultiCurrencyAmountMapping("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            get
            {
                return this.AmountMutable.Value;
            }
        }

        /// <summary>
        /// Inclusive lines store displayed Amount minus effective tax as the net, e.g. 110 − 10 =
        /// 100; exclusive amounts are already net.
        /// </summary>
        public virtual void CalculateTaxableAmount()
        {
            if (!IsTaxExclusive)
            {
                this.BusinessObject.Amount.Value = this.Amount -
                                                   (this.BusinessObject.TaxTransaction != null
                                                        ? this.BusinessObject.TaxTransaction.
                                                              EffectiveTaxAmount.Value
                                                        : 0);
            }
        }

        protected virtual decimal GetTaxBasisAmount()
        {
            return Amount;
        }

        #endregion IUIFinancialLine Implementation

        #region IUIObject Implementation

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Mappings typed to UITaxTransaction, such as the TaxCode and Component mappings on
            // TaxCode, resolve against this line's tax transaction.
            if ((mapping != null) && (mapping.MappedType == typeof(UITaxTransaction)))
            {
                return TaxTransaction;
            }

            return base.GetObjectByMapping(mapping);
        }

        #endregion IUIObject Implementation

        #region IUIValidatable Implementation

        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(
            List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var finalResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            // The foreign-transaction check applies only when TaxCode is validated and the parent
            // has a foreign currency; with no code, null is passed as the calculation method.
            if (wrappedPropertyName != ObjectDescriber.GetName<UITaxCode>(() => TaxCode))
            {
                return finalResults;
            }

            if (ParentPurchase.ForeignCurrencyId != null)
            {
                if (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
                {
                    finalResults.Add(new UIValidationResult(this, ObjectDescriber.GetName(() => TaxCode), 0, UIValidationCode.TaxCodeUnsupportedForForeignTransaction));
                }
            }

            return finalResults;
        }

        #endregion IUIValidatable Implementation
    }
}
