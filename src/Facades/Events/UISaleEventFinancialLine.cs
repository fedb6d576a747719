/*
 * Wraps a sale event financial line entity for the UI. The displayed local and foreign amounts
 * live in fields, while the entity stores amounts net of tax. When the line is tax inclusive the
 * displayed amounts include tax, and the setters push the net figures into the entity and call
 * CalculateTaxAmount. That method hands the parent sale, this line's index and the tax code to a
 * local tax service, then injects the returned sale back into the parent. Account and job facades
 * are cached lazily and dropped when an entity with other ids is injected. The _calcTax flag lets
 * IsTaxExclusive reassign amounts without recalculating tax.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework;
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
    public class UISaleEventFinancialLine : UISaleEventLineBase, IUITaxInfomationListItem, IUIFinancialLine, IUIFinancialLineAccount
    {
        #region Fields

        /// <summary>
        /// Cached facade for BusinessObject.AccountId, built on the first read of Account; null
        /// forces a rebuild on the next read.
        /// </summary>
        private UIAccount _account;
        /// <summary>
        /// Amount shown to the user in local currency: the gross figure when the line is tax
        /// inclusive, otherwise equal to the entity's net amount.
        /// </summary>
        private decimal _amount;
        /// <summary>
        /// Foreign-currency counterpart of _amount, kept at zero when the parent sale has no
        /// foreign currency.
        /// </summary>
        private decimal _amountForeign;
        private UIJobLookup _job;
        private DateTime _dateOccurred;
        /// <summary>
        /// When false, the Amount and AmountForeign setters skip tax recalculation; IsTaxExclusive
        /// clears it while it reassigns amounts.
        /// </summary>
        private bool _calcTax = true;
        private bool _isTaxExclusive;
        /// <summary>
        /// Supplies the UI tax transaction for the entity's tax transaction and is fed the incoming
        /// one on each injection in OnBusinessObjectChanging.
        /// </summary>
        private readonly TaxTransactionWrapper _taxTransactionWrapper = new TaxTransactionWrapper();

        #endregion Fields

        /// <summary>
        /// Creates an instance of <see cref="UISaleEventFinancialLine"/>
        /// </summary>
        public UISaleEventFinancialLine()
        {
        }

        /// <summary>
        /// Creates an instance of <see cref="UISaleEventFinancialLine"/> and populates it with the <see cref="ISaleEventFinancialLine"/> entity
        /// </summary>
        /// <param name="saleEventLine">The entity you want to populate the UI facade with</param>
        public UISaleEventFinancialLine(ISaleEventFinancialLine saleEventLine)
            : base(saleEventLine)
        {
        }

        /// <summary>
        /// The underlying/wrapped data object (Entity)
        /// </summary>
        public new ISaleEventFinancialLine BusinessObject
        {
            get { return (ISaleEventFinancialLine)base.BusinessObject; }
        }
        
        /// <summary>
        /// Runs before a new entity replaces the current one. The cached account and job are kept
        /// only if their ids match the incoming entity, so the lazy getters rebuild them otherwise.
        /// The incoming object is cast to IVoucherFinancialLine and IFinancialLineBase, so it must
        /// implement both.
        /// </summary>
        protected override void OnBusinessObjectChanging(ISaleEventLineBase objectToInject)
        {
            base.OnBusinessObjectChanging(objectToInject);

            if (_account != null && _account.Id != ((IVoucherFinancialLine)objectToInject).AccountId)
            {
                _account = null;
            }
            if (_job != null && _job.Id != ((IFinancialLineBase)objectToInject).JobId)
            {
                _job = null;
            }
            _taxTransactionWrapper.InjectTaxTransactionWheneverChanges(((IFinancialLineBase)objectToInject).TaxTransaction);
        }

        public new void InjectBusinessObject(ISaleEventFinancialLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
        #region "Mapped Properties"

        #region Account

        [BusinessEntityPropertyMappingAttribute("AccountId")]
        public UIAccount Account
        {
            get
            {
                if (_account == null)
                {
                    if (BusinessObject.AccountId.HasValue)
                    {
                        // Built once and reused until the cache is cleared; a null AccountId
                        // leaves Account null.
                        _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AccountId);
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

                        // Freight lines keep their tax code, while other lines default it to the
                        // customer's tax code and fall back to the account's linked code;
                        // assigning TaxCode recalculates tax.
                        if (!(BusinessObject is ISaleEventFreightLine))
                            TaxCode = _parentSale.CustomerTaxCode ?? value.LinkedTaxCode;
                    }
                    else
                    {
                        // Clearing the account also resets the job, the amount and the tax code,
                        // and the null TaxCode drops the tax transaction.
                        BusinessObject.AccountId = null;
                        Job = null;
                        Amount = 0;
                        TaxCode = null;
                    }
                }
            }
        }

        /// <summary>
        /// Changes the account id without the defaulting done by the Account setter, so tax code
        /// and amounts stay untouched; clearing the cache makes the next Account read load the new
        /// account.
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
        /// Empty string when the line has no account.
        /// </summary>
        public string AccountName
        {
            get
            {
                if (Account == null)
                    return string.Empty;
                return Account.AccountName;
            }
        }
        #endregion

        #region Amount

        public IUIMutableAmount AmountMutable
        {
            // Facade over the entity's Amount, the local amount net of tax that TaxableAmount
            // reports.
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.Amount); }
        }

        [BusinessEntityPropertyMappingAttribute("Amount")]
        [MultiCurrencyAmountMappingAttribute("AmountMutable")]
        public virtual decimal Amount
        {
            get
            {
                return RoundingUtility.RoundLocalCurrency(_amount);
            }
            set
            {
                // Equal values return early, so reassigning the current amount triggers no tax
                // recalculation.
                if (_amount == value)
                    return;
                
                _amount = value;
                    
                // For a foreign sale the stored local amount is derived without recalculating tax:
                // an inclusive 110 with TaxAmount 10 stores 100.
                if (ParentSale.BusinessObject.IsForeignSale)
                {
                    // set the local amount
                    AmountMutable.Value = RoundingUtility.RoundLocalCurrency(IsTaxExclusive ? value : value - TaxAmount);
                }
                else
                {
                    // Exclusive lines store the amount before tax is calculated, because the
                    // exclusive tax service call passes no amount of its own.
                    if (IsTaxExclusive)
                    {
                        AmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                    }

                    if (_calcTax)
                    {
                        CalculateTaxAmount();
                    }

                    // Inclusive lines with tax leave the net amount to the tax calculation, which
                    // is given the gross Amount; without a tax transaction gross equals net and is
                    // stored directly.
                    if (!IsTaxExclusive && BusinessObject.TaxTransaction == null)
                    {
                        AmountMutable.Value = RoundingUtility.RoundLocalCurrency(value);
                    }
                }
            }
        }

        public virtual decimal AmountForeign 
        {

            get { return RoundingUtility.RoundCurrency(_amountForeign); }
            set
            {
                // Without a foreign currency the foreign amount is cleared in both the entity and
                // the field, whatever value was passed.
                if (!ParentSale.ForeignCurrencyId.HasValue)
                {
                    BusinessObject.AmountForeign = null;
                    _amountForeign = 0;
                }
                else
                {
                    _amountForeign = RoundingUtility.RoundCurrency(value);

                    // For inclusive lines with tax the entity's foreign amount is the net figure
                    // and is left to the tax calculation; otherwise the rounded value is stored as
                    // given.
                    if (IsTaxExclusive || BusinessObject.TaxTransaction == null)
                    {
                        BusinessObject.AmountForeign = _amountForeign;
                    }
                }
                
                if (_calcTax)
                {
                    CalculateTaxAmount();
                }

                // The local amount is derived last, after tax, so inclusive lines convert the
                // updated net foreign amount.
                InvokeUIPropertyChanged("AmountForeign");

                CalculateLocalAmountFromForeignAmount();
            }
        }

        /// <summary>
        /// Converts foreign to local by dividing by the sale's exchange rate, using 1 when the rate
        /// is null, and returns at once for sales without a foreign currency. Exclusive lines
        /// convert the entity's foreign amount for both the shown and the stored local amount.
        /// Inclusive lines convert the gross field for the shown amount and the entity's net
        /// foreign amount for the stored one: gross 110, net 100 and rate 2 give _amount 55 and a
        /// stored 50.
        /// </summary>
        public void CalculateLocalAmountFromForeignAmount()
        {
            if (!ParentSale.ForeignCurrencyId.HasValue)
                return;

            var rate = ParentSale.CurrencyExchangeRate ?? 1;

            if(IsTaxExclusive)
            {
                _amount = RoundingUtility.RoundLocalCurrency(BusinessObject.AmountForeign.GetValueOrDefault()/rate);
                AmountMutable.Value = _amount;
            }
            else
            {
                _amount = RoundingUtility.RoundLocalCurrency(_amountForeign/rate);
                AmountMutable.Value = RoundingUtility.RoundLocalCurrency(BusinessObject.AmountForeign.GetValueOrDefault()/rate);
            }
            
            // _amount is written directly rather than through the Amount setter, so the change is
            // raised here.
            InvokeUIPropertyChanged("Amount");
        }

        #endregion Amount

        #region Job

        [BusinessEntityPropertyMappingAttribute("JobId")]
        public UIJobLookup Job
        {
            get
            {
                // Lazily built from JobId and cached; the setter replaces both the cache and the
                // id.
                return _job ?? (_job = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId));
            }
            set
            {
                _job = value;
                BusinessObject.JobId = value == null ? (int?)null : value.Id;
            }
        }

        #endregion Job

        #region Tax

        [BusinessEntityPropertyMappingAttribute("TaxTransaction")]
        public UITaxTransaction TaxTransaction
        {
            get
            {
                // note, it will be null if the sale voucher doesnt exist yet.
                if (BusinessObject != null)
                    return _taxTransactionWrapper.GetUITaxTransaction(this, BusinessObject.TaxTransaction);
                return null;
            }
        }

        public decimal TaxAmountForeign
        {
            get
            {
                if (TaxTransaction != null)
                    return TaxTransaction.TotalAmountForeign;
                return 0;
            }
        }

        [BusinessEntityPropertyMappingAttribute(typeof(UITaxTransaction), "TaxCode")]
        [BusinessEntityPropertyMappingAttribute(typeof(UITaxTransaction), "Component")]
        public virtual UITaxCode TaxCode //this one talks to the account, while when calculating, talks to the tax transaction
        {
            get
            {
                // Reads through the UI tax transaction; null whenever the entity has no tax
                // transaction.
                if (BusinessObject.TaxTransaction != null)
                {
                    return TaxTransaction.TaxCode;
                }
                return null;
            }
            set
            {

                // Recalculates only when no transaction exists or its code differs, so assigning
                // the same code keeps the existing tax.
                if (value != null)
                {
                    if ((BusinessObject.TaxTransaction == null) || (BusinessObject.TaxTransaction.TaxCodeId != value.Id))
                    {
                        CalculateTaxAmount(value);
                    }

                }
                else
                {
                    // Null always recalculates, which drops the tax transaction.
                    CalculateTaxAmount(null);
                }
            }
        }


        [MultiCurrencyAmountMappingAttribute(typeof(UITaxTransaction), "EffectiveTaxAmount")]
        public decimal TaxAmount
        {
            get
            {
                if (TaxTransaction != null)
                {
		            // The transaction's total in local currency; 0 when the line has no tax.
		            return TaxTransaction.TotalAmount.Value;
                }
                return 0;
            }
        }
        
        #endregion Tax
        
        #region Date Occurred

        public DateTime DateOccurred
        {
            get
            {
                return _dateOccurred;
            }
            set
            {
                // Stored with Kind Unspecified, so the date carries no UTC or local tag.
                _dateOccurred = DateUtility.ToKind(value, DateTimeKind.Unspecified);
            }
        }

        public bool IsCollected
        {
            // Constant true for this line type.
            get { return true; }
        }

        #endregion

        public bool IsTaxExclusive
        {
            get { return _isTaxExclusive; }
            set
            {
                if (value != _isTaxExclusive)
                {
                    // Turns off tax recalculation so the amounts below are re-expressed under the
                    // new mode while the existing tax transaction is kept.
                    _calcTax = false;

                    // Snapshot of the entity's net amounts and the current tax, taken before the
                    // assignments below overwrite them.
                    var existingLocalAmount = BusinessObject.Amount.Value;
                    var existingTaxAmount = TaxTransaction == null ? 0 : TaxAmount;

                    var existingForeignAmount = BusinessObject.AmountForeign.GetValueOrDefault();
                    var existingTaxForeignAmount = TaxTransaction == null ? 0 : TaxAmountForeign;

                    // Subclass hook, run with the new mode before the flag changes.
                    PreIsTaxExclusiveSet(value);

                    _isTaxExclusive = value;

                    // Switching to inclusive shows the gross amount, so net 100 with tax 10
                    // becomes 110, and switching to exclusive shows the net 100 again. Foreign
                    // sales set the foreign amount; others set the local one.
                    if (!value)//switched to  inclusive
                    {
                        if (IsForeignSale)
                        {
                            AmountForeign = existingForeignAmount + existingTaxForeignAmount;
                        }
                        else
                        {
                            Amount = existingLocalAmount + existingTaxAmount;
                        }
                    }
                    else
                    if (IsForeignSale)
                    {
                        AmountForeign = existingForeignAmount;
                    }
                    else
                    {
                        Amount = existingLocalAmount;
                    }


                    // Re-enabled only after the reassignments, so later amount edits recalculate
                    // tax again.
                    _calcTax = true;
                }
            }
        }

        protected virtual void PreIsTaxExclusiveSet(bool changeIsExclusiveTo)
        {
        }


        /// <summary>
        /// Loads state straight into the fields, bypassing the setters, so no tax is recalculated
        /// and no change is raised. For inclusive lines with a tax transaction the shown amounts
        /// add the effective tax to the entity's net amounts: Amount 100 with tax 15 gives _amount
        /// 115, and foreign amounts are summed the same way.
        /// </summary>
        internal void SetupFinancialLine(DateTime dateOccurred, bool isTaxExclusive, ISaleEventFinancialLine line, bool isForeign, decimal currencyExchangeRate)
        {
            _dateOccurred = dateOccurred;
            _isTaxExclusive = isTaxExclusive;

            _amountForeign = line.AmountForeign.GetValueOrDefault();
            _amount = line.Amount.Value;

            if (line.TaxTransaction != null && !IsTaxExclusive)
            {
                _amountForeign = line.AmountForeign.GetValueOrDefault() + line.TaxTransaction.EffectiveTaxAmountForeign;
                _amount = line.Amount.Value + line.TaxTransaction.EffectiveTaxAmount.Value;
            }
        }

        #endregion
        #region "CalculateTaxAmount helper methods"
        /// <summary>
        /// Applies taxCode to this line through the local tax service and injects the resulting
        /// sale into the parent, retaining its dirty state. Exclusive lines let the service work
        /// from the stored amounts, while inclusive lines pass the gross Amount, or AmountForeign
        /// for a foreign sale. A TaxCode change notification is raised only when the code is
        /// cleared, newly set or changed.
        /// </summary>
        protected virtual void CalculateTaxAmount(UITaxCode taxCode)
        {
            bool shouldInvokePropertyChange = ((taxCode == null) || (BusinessObject.TaxTransaction == null) || (BusinessObject.TaxTransaction.TaxCodeId != taxCode.Id));

            ITaxCode arg = null;
            if (taxCode != null)
            {
                arg = taxCode.BusinessObject;
            }
            else
            {
                // Clearing the code removes the tax transaction before the service runs.
                BusinessObject.TaxTransaction = null;
            }

            var cachedLinkedTaxAccounts = Context.GetCachedItemMap<ITaxCode>();

            // The service locates this line by its position in the parent sale's Lines.
            var saleEventLineIndex = _parentSale.BusinessObject.Lines.IndexOf(BusinessObject);

            ISaleEvent result = IsTaxExclusive ? SaleEventTaxServiceLocal.SetTaxLocally(_parentSale.BusinessObject, saleEventLineIndex, arg, cachedLinkedTaxAccounts)
                                    : SaleEventTaxServiceLocal.SetTaxLocally(_parentSale.BusinessObject, saleEventLineIndex, arg, ParentSale.BusinessObject.IsForeignSale ? AmountForeign : Amount, cachedLinkedTaxAccounts);

            // Exclusive lines refresh the local amounts from the foreign amount after the service
            // call; this returns at once when the sale has no foreign currency.
            if (IsTaxExclusive)
                CalculateLocalAmountFromForeignAmount();

            if (shouldInvokePropertyChange)
            {
                InvokeUIPropertyChanged("TaxCode");
            }
            _parentSale.InjectBusinessObjectRetainingIsDirty(result);

        }

        private ISaleEventServiceLocalTax SaleEventTaxServiceLocal
        {
            // A new service is requested from the context on each access.
            get { return ((IServiceCreator)Context).CreateService<ISaleEventServiceLocalTax>(false); }
        }


        public void CalculateTaxAmount()
        {
            // Recalculates with the current tax code, which is null when the line has no tax
            // transaction.
            CalculateTaxAmount(TaxCode);
        }
        #endregion CalculateTaxAmount helper methods

        public UITaxTransactionComponentList TaxComponents
        {
            get
            {
                if (TaxTransaction != null)
                {
                    return TaxTransaction.Component;
                }
                return null;
            }
        }

        #region IUITaxInfomationListItem
        /// <summary>
        /// The taxable amount is the entity's stored net local amount, not the shown Amount.
        /// </summary>
        [MultiCurrencyAmountMappingAttribute("AmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            get
            {
                return AmountMutable.Value;
            }
        }

        /// <summary>
        /// For inclusive lines, stores the net local amount as the shown Amount minus the effective
        /// tax, for example 110 - 10 = 100; with no tax transaction the full Amount is stored.
        /// Exclusive lines are left unchanged.
        /// </summary>
        public virtual void CalculateTaxableAmount()
        {
            if (!IsTaxExclusive)
            {
                BusinessObject.Amount.Value = Amount - (BusinessObject.TaxTransaction?.EffectiveTaxAmount.Value ?? 0);
            }
        }

        protected virtual decimal GetTaxBasisAmount()
        {
            return Amount;
        }

        #endregion


        #region IUIValidatable Members

        /// <summary>
        /// Mappings whose MappedType is UITaxTransaction resolve against the tax transaction
        /// facade, which is null when the line has no tax; other mappings go to the base.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping != null && mapping.MappedType == typeof(UITaxTransaction))
            {
                return this.TaxTransaction;
            }
            return base.GetObjectByMapping(mapping);
        }

        /// <summary>
        /// Adds tax code checks only when TaxCode is being validated and a context is present;
        /// otherwise the base results come back unchanged. On a foreign-currency sale, a
        /// calculation method not allowed for foreign transactions is flagged High. On a direct
        /// card payment that can apply a surcharge (an unknown setting counts as allowed), positive
        /// tax from a tax group with no contributing child code is flagged Medium.
        /// </summary>
        protected override IEnumerable<IUIValidationResult> ExtendUIValidationResults(List<IUIValidationResult> results, string wrappedPropertyName)
        {
            var baseResults = base.ExtendUIValidationResults(results, wrappedPropertyName).ToList();

            if (Context == null)
                return baseResults;

            if (wrappedPropertyName != ObjectDescriber.GetName<UITaxCode>(expr => TaxCode))
                return baseResults;

            if (ParentSale.ForeignCurrencyId.HasValue)
            {
                // If the currency is foreign, then tax calculation methods can not be manual, amount pp line, amount pp category
                if (TaxCodeCalculationMethod.NotAllowedForForeignTransaction(TaxCode?.BusinessObject.CalculationMethod))
                {
                    baseResults.Add(new UIValidationResult(this,
                        ObjectDescriber.GetName<UITaxCode>(expr => TaxCode),
                        Severity.High,
                        UIValidationCode.InvalidTaxCalculationMethodForForeignTransaction));
                }
            }
            if (ParentSale.OnlinePaymentMethod == (int?)OnlinePaymentMethod.DirectCardPayment)
            {
                if (ParentSale.CanApplySurcharge.GetValueOrDefault(true) && TaxAmount>0)
                {
                    if (TaxCode?.BusinessObject?.CodeType == TaxCodeType.TaxGroup)
                    {
                        if (TaxCode.BusinessObject.ChildrenCalculationCollection.All(code => code.CodeType != TaxCodeType.Contributing))
                        {
                            baseResults.Add(new UIValidationResult(this,
                                ObjectDescriber.GetName<UITaxCode>(expr => TaxCode),
                                Severity.Medium,
                                UIValidationCode.InvalidTaxCalculationMethodNonContributingTaxForOnlineCardPayment));
                        }
                    }
                }
            }

            return baseResults;
        }

        #endregion IUIValidatable Members
    }
}
