/*
 * Edits a bank-deposit adjustment record that has two halves: a fee posted against an expense
 * account and an adjustment posted against an income account. Each half keeps its UI-entered
 * amount in a private field. When an amount, account or tax code changes, that half passes the
 * rounded amount and tax code to IBankDepositAdjustmentsService and injects the business object
 * the service returns. If the half has no account yet, the rounded amount is written straight into
 * the business object's amount instead. IsFee selects which half the object reports through the
 * tax-information list interfaces. The last-used accounts and tax codes are kept in the session
 * store.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Events;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Common;
using VALNEVIK.Huxley.UI.Framework.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    /// <summary>
    /// Both tax-information interfaces are implemented by the same object, so the object acts as a
    /// one-item tax list whose single item is either the fee half or the adjustment half.
    /// </summary>
    public class UIBankDepositAdjustments : UIObject<IBankDepositAdjustments>, IUITaxInformationList, IUITaxInfomationListItem
    {
        /// <summary>
        /// Starts as true, so until a caller switches it the tax-list members report the fee half.
        /// </summary>
        private bool _isFee = true;

        /// <summary>
        /// Reads and writes the session store rather than this instance, so the value is shared by
        /// every instance in the same session; assigning null removes the key instead of storing a
        /// value.
        /// </summary>
        public int? LastUsedExpenseAccountId
        {
            get { return this.Context.SessionStore.GetInt(StoreKeys.BankDepositAdjustment_LastUsedExpenseAccountId); }
            set
            {
                if (value.HasValue)
                {
                    this.Context.SessionStore.SetInt(StoreKeys.BankDepositAdjustment_LastUsedExpenseAccountId, value.Value);
                }
                else
                {
                    this.Context.SessionStore.ClearKey(StoreKeys.BankDepositAdjustment_LastUsedExpenseAccountId);
                }
            }
        }
        /// <summary>
        /// Same session-store pattern as LastUsedExpenseAccountId, under the income-account key;
        /// null clears the key.
        /// </summary>
        public int? LastUsedIncomeAccountId
        {
            get { return this.Context.SessionStore.GetInt(StoreKeys.BankDepositAdjustment_LastUsedIncomeAccountId); }
            set
            {
                if (value.HasValue)
                {
                    this.Context.SessionStore.SetInt(StoreKeys.BankDepositAdjustment_LastUsedIncomeAccountId, value.Value);
                }
                else
                {
                    this.Context.SessionStore.ClearKey(StoreKeys.BankDepositAdjustment_LastUsedIncomeAccountId);
                }
            }
        }
        /// <summary>
        /// Same session-store pattern under the expense tax-code key; null clears the key.
        /// </summary>
        public int? LastUsedExpenseTaxCodeId
        {
            get { return this.Context.SessionStore.GetInt(StoreKeys.BankDepositAdjustment_LastUsedExpenseTaxCodeId); }
            set
            {
                if (value.HasValue)
                {
                    this.Context.SessionStore.SetInt(StoreKeys.BankDepositAdjustment_LastUsedExpenseTaxCodeId, value.Value);
                }
                else
                {
                    this.Context.SessionStore.ClearKey(StoreKeys.BankDepositAdjustment_LastUsedExpenseTaxCodeId);
                }
            }
        }
        /// <summary>
        /// Same session-store pattern under the income tax-code key; null clears the key.
        /// </summary>
        public int? LastUsedIncomeTaxCodeId
        {
            get { return this.Context.SessionStore.GetInt(StoreKeys.BankDepositAdjustment_LastUsedIncomeTaxCodeId); }
            set
            {
                if (value.HasValue)
                {
                    this.Context.SessionStore.SetInt(StoreKeys.BankDepositAdjustment_LastUsedIncomeTaxCodeId, value.Value);
                }
                else
                {
                    this.Context.SessionStore.ClearKey(StoreKeys.BankDepositAdjustment_LastUsedIncomeTaxCodeId);
                }
            }
        }

        public UIBankDepositAdjustments(IBankDepositAdjustments bankDepositAdjustments)
            : base(bankDepositAdjustments)
        {
        }

        /// <summary>
        /// Only changes the flag; it triggers no recalculation, so the tax-list members switch
        /// halves on their next read.
        /// </summary>
        public bool IsFee
        {
            get { return _isFee; }
            set
            {
                if (_isFee != value)
                {
                    _isFee = value;                  
                }
            }
        }

        /// <summary>
        /// Always false; the object never reports itself as collected.
        /// </summary>
        public bool IsCollected
        {
            get { return false; }
        }

        /// <summary>
        /// The getter reads only the fee flag. Both halves follow the same setting because the
        /// setter writes both flags together.
        /// </summary>
        public bool IsTaxInclusive
        {
            get { return !FeeIsTaxExclusive; }
            set
            {
                // Runs only when the requested inclusive state differs from the fee flag. Example:
                // FeeIsTaxExclusive is false, so IsTaxInclusive is true; setting IsTaxInclusive to
                // false matches the flag and sets both exclusive flags to true.
                if (FeeIsTaxExclusive == value)
                {
                    FeeIsTaxExclusive = !value;
                    AdjustmentIsTaxExclusive = !value;
                }
            }
        }

        #region Fee

        private UIAccount _adjustmentsAccount;

        /// <summary>
        /// Adjustments account
        /// </summary>
        [BusinessEntityPropertyMapping("AdjustmentsAccountId")]
        public UIAccount AdjustmentsAccount
        {
            get
            {
                // Built once from AdjustmentsAccountId and cached. If the build yields null, it is
                // tried again on the next read.
                if (_adjustmentsAccount == null)
                {
                    _adjustmentsAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.AdjustmentsAccountId);
                }
                return _adjustmentsAccount;
            }
        }

        /// <summary>
        /// The fee amount
        /// </summary>
        public IUIMutableAmount FeeAmountMutable
        {
            // Builds a new wrapper around the business object's FeeAmount on every read, so no
            // wrapper is cached between calls.
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.FeeAmount); }
        }

        private decimal _feeAmountUI;

        /// <summary>
        /// The fee amount
        /// </summary>
        [MultiCurrencyAmountMapping("FeeAmountMutable")]
        [BusinessEntityPropertyMapping("FeeAmount")]
        public decimal FeeAmount
        {
            // Returns the value last written by the setter, not the business object's amount, so
            // it reads zero until it is set.
            get { return _feeAmountUI; }
            set
            {
                // Assigning the same value again does not call the service a second time.
                if (_feeAmountUI != value)
                {
                    _feeAmountUI = value;
                    // Uses the tax code currently chosen for the fee, or none, when the amount is
                    // recalculated.
                    ITaxCode taxCode = null;
                    if (FeeTaxCode != null)
                    {
                        taxCode = FeeTaxCode.BusinessObject;
                    }
                    SetFeeAmount(taxCode, value);
                }
            }
        }

        /// <summary>
        /// Shared by the fee amount, expense account, tax code and recalculation paths; the caller
        /// chooses which tax code is applied.
        /// </summary>
        private void SetFeeAmount(ITaxCode taxCode, decimal amount)
        {
            // The service is used only when an expense account is present. Without one, the amount
            // is stored untaxed.
            if (ExpenseAccount != null)
            {
                // Rounds to two places with decimal.Round's default midpoint-to-even rule, so
                // 10.125 becomes 10.12 and 10.135 becomes 10.14.
                var bankDepositAdjustments = TaxService.SetFeeTax(BusinessObject, taxCode, decimal.Round(amount, 2));
                // Drops the cached fee tax transaction wrapper so that FeeTaxTransaction is
                // rebuilt from the injected business object rather than the old one.
                InvalidateFeeTaxTransaction();
                InjectBusinessObject(bankDepositAdjustments);
            }
            else
            {
                // Writes the rounded amount through a new wrapper around the business object's
                // FeeAmount.
                FeeAmountMutable.Value = decimal.Round(amount, 2);
            }
        }

        /// <summary>
        /// Asks the context for a new service on every access; Context must implement
        /// IServiceCreator, otherwise the cast throws.
        /// </summary>
        private IBankDepositAdjustmentsService TaxService
        {
            get
            {
                return ((IServiceCreator)Context).CreateService<IBankDepositAdjustmentsService>(false);
            }
        }

        private UIAccount _expenseAccount;

        /// <summary>
        /// The expense account
        /// </summary>
        [BusinessEntityPropertyMapping("ExpenseAccountId")]
        public UIAccount ExpenseAccount
        {
            get
            {
                // Lazily built from ExpenseAccountId and cached; a null result is tried again on
                // the next read.
                if (_expenseAccount == null)
                {
                    _expenseAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId);
                }
                return _expenseAccount;
            }
            set
            {
                // After the new account's id is stored, the fee is recalculated with the account's
                // linked tax code (or none), not the current FeeTaxCode. _feeTaxCode itself stays
                // unchanged.
                if (_expenseAccount != value)
                {
                    _expenseAccount = value;
                    if (value != null)
                    {
                        BusinessObject.ExpenseAccountId = value.Id;
                        if (value.LinkedTaxCode != null)
                        {
                            // SetFeeAmount sees the new account here because _expenseAccount was
                            // assigned first. That makes it take the service branch.
                            SetFeeAmount(value.LinkedTaxCode.BusinessObject, FeeAmount);
                        }
                        else
                        {
                            SetFeeAmount(null, FeeAmount);
                        }
                    }
                    else
                    {
                        // Clearing the account only nulls the id. The fee amount and tax are not
                        // recalculated.
                        BusinessObject.ExpenseAccountId = null;
                    }
                }
            }
        }

        /// <summary>
        /// The event identification code of the fee.
        /// </summary>  
        [BusinessEntityPropertyMapping("FeeEventId")]
        public string FeeEventId
        {
            get
            {
                return BusinessObject.FeeEventId;
            }
            set
            {
                // Null or empty values are ignored, so this setter cannot clear the fee event id.
                // The adjustment event id setter has no such check.
                if (BusinessObject.FeeEventId != value && !string.IsNullOrEmpty(value))
                {
                    BusinessObject.FeeEventId = value;
                }
            }
        }

        private UIJob _feeJob;
        /// <summary>
        /// The job
        /// </summary>
        [BusinessEntityPropertyMapping("FeeJobId")]
        public UIJob FeeJob
        {
            get
            {
                // Lazily built from FeeJobId. After the job is set to null, the next read rebuilds
                // from the now-null id.
                if (_feeJob == null)
                {
                    _feeJob = BuildUIObject<IJobService, IJob, UIJob>(BusinessObject.FeeJobId);
                }
                return _feeJob;
            }
            set
            {
                if (_feeJob != value)
                {
                    _feeJob = value;
                    if (value != null)
                    {
                        BusinessObject.FeeJobId = value.Id;
                    }
                    else
                    {
                        BusinessObject.FeeJobId = null;
                    }
                }
            }
        }

        /// <summary>
        /// The date of the transaction
        /// </summary>
        [BusinessEntityPropertyMapping("FeeDateOccurred")]
        public DateTime FeeDateOccurred
        {
            get
            {
                return BusinessObject.FeeDateOccurred;
            }
            set
            {
                // Changing the date re-applies the fee tax code so the tax is recalculated for the
                // new date; assigning the same date does nothing.
                if (value != BusinessObject.FeeDateOccurred)
                {
                    BusinessObject.FeeDateOccurred = value;
                    ResetFeeTaxTransaction();
                }
            }
        }

        private string _feeMemo;
        /// <summary>
        /// A brief explanation of the transaction
        /// </summary>
        [BusinessEntityPropertyMapping("FeeMemo")]
        public string FeeMemo
        {
            // Returns only the locally cached memo, which stays null until the setter runs; the
            // setter also copies the value to the business object.
            get { return _feeMemo; }
            set
            {
                if (_feeMemo != value)
                {
                    _feeMemo = value;
                    BusinessObject.FeeMemo = value;
                }
            }
        }

        private UITaxTransaction _feeTaxTransaction;

        /// <summary>
        /// The tax transaction
        /// </summary>
        [BusinessEntityPropertyMapping("FeeTaxTransaction")]
        public UITaxTransaction FeeTaxTransaction
        {
            get
            {
                // A new wrapper is built when no wrapper is cached or its tax code id differs from
                // the business object's. When the business object has no fee tax transaction,
                // whatever is in the cache is returned unchanged.
                if (_feeTaxTransaction == null || BusinessObject.FeeTaxTransaction == null || _feeTaxTransaction.BusinessObject.TaxCodeId != BusinessObject.FeeTaxTransaction.TaxCodeId)
                {
                    if (BusinessObject.FeeTaxTransaction != null)
                    {
                        _feeTaxTransaction = BuildUIObject<ITaxTransaction, UITaxTransaction>(BusinessObject.FeeTaxTransaction);
                    }
                }
                return _feeTaxTransaction;
            }
        }

        /// <summary>
        /// Called after each service recalculation of the fee, so the next read of
        /// FeeTaxTransaction builds a new wrapper.
        /// </summary>
        private void InvalidateFeeTaxTransaction()
        {
            _feeTaxTransaction = null;
        }

        private UITaxCode _feeTaxCode;
        /// <summary>
        /// The tax type for the tax transaction
        /// </summary>
        [BusinessEntityPropertyMapping("FeeTaxCodeId")]
        public UITaxCode FeeTaxCode 
        {
            get
            {
                return _feeTaxCode;
            }
            set
            {
                // The fee is recalculated with the new code before the field is stored, so if the
                // service call throws, the previous code remains.
                if (_feeTaxCode != value)
                {
                    if (value != null)
                    {
                        SetFeeAmount(value.BusinessObject, FeeAmount);
                    }
                    else
                    {
                        SetFeeAmount(null, FeeAmount);
                    }
                    _feeTaxCode = value;
                }
            }
        }      

        private bool _feeIsTaxExclusive;

        /// <summary>
        /// Defines if the amount excludes the tax
        /// </summary>
        public bool FeeIsTaxExclusive
        {
            get { return _feeIsTaxExclusive; }
            set
            {
                // Switching modes moves the current tax total into or out of FeeAmount so the
                // stored amount matches the new mode. Example: FeeAmount 110 with tax 10, switched
                // to exclusive, gives 100.
                if (value != _feeIsTaxExclusive)
                {
                    _feeIsTaxExclusive = value;
                    if (!value)
                    {
                        if (FeeTaxTransaction != null)
                        {
                            // The tax total is read before FeeAmount's setter calls the service
                            // again, so it reflects the previous calculation.
                            FeeAmount = FeeAmount + FeeTaxTransaction.TotalAmount.Value;
                        }
                    }
                    else
                    {
                        if (FeeTaxTransaction != null)
                        {
                            FeeAmount = FeeAmount - FeeTaxTransaction.TotalAmount.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the tax amount of the transaction (read-only)
        /// </summary>
        [MultiCurrencyAmountMapping("FeeTaxAmountAmount")]
        public decimal FeeTaxAmount
        {
            get
            {
                // Returns zero when there is no fee tax transaction, so callers can subtract it
                // without a null check.
                if (FeeTaxAmountAmount == null)
                    return decimal.Zero;
                else
                    return FeeTaxAmountAmount.Value;
            }
        }

        public IUIAmount FeeTaxAmountAmount
        {
            get
            {
                if (FeeTaxTransaction != null)
                {
                    return FeeTaxTransaction.TotalAmount;
                }
                return null;
            }
        }

        /// <summary>
        /// Re-applies the current tax code so that the tax of the current tax transaction is recalculated.
        /// </summary>
        public void ResetFeeTaxTransaction()
        {
            // Has no effect when there is no tax transaction. When FeeTaxCode is already null,
            // both assignments match the current value and nothing changes.
            if (FeeTaxTransaction != null)
            {
                var taxCode = FeeTaxCode;
                // Going through null is needed because the setter ignores an unchanged value. This
                // makes two service calls, and the last one applies the original code.
                FeeTaxCode = null;
                FeeTaxCode = taxCode;
            }
        }

        private UICategoryLookup _feeCategory;    

        /// <summary>
        /// Gets or sets the category for the grouping of financial reporting.
        /// </summary>        
        [BusinessEntityPropertyMapping("FeeCategoryId")]
        public UICategoryLookup FeeCategory
        {
            get
            {
                // Lazily looked up from FeeCategoryId and cached. Setting null clears both the
                // cache and the id.
                if (_feeCategory == null)
                {
                    _feeCategory = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.FeeCategoryId);
                }
                return _feeCategory;
            }
            set
            {
                if (_feeCategory != value)
                {
                    _feeCategory = value;
                    if (value != null)
                    {
                        BusinessObject.FeeCategoryId = value.Id;
                    }
                    else
                    {
                        BusinessObject.FeeCategoryId = null;
                    }
                }
            }
        }

        #endregion

        #region Adjustment

        private decimal _adjustmentAmountUI;

        public IUIMutableAmount AdjustmentAmountMutable
        {
            get { return BuildUIObject<IMutableAmount, UIMutableAmount>(BusinessObject.AdjustmentAmount); }
        }

        /// <summary>
        /// The adjustment amount
        /// </summary>
        [MultiCurrencyAmountMapping("AdjustmentAmountMutable")]
        [BusinessEntityPropertyMapping("AdjustmentAmount")]
        public decimal AdjustmentAmount
        {
            // Like FeeAmount, this returns the UI-entered value written by the setter and starts
            // at zero.
            get { return _adjustmentAmountUI; }
            set
            {
                if (_adjustmentAmountUI != value)
                {
                    _adjustmentAmountUI = value;
                    ITaxCode taxCode = null;
                    if (AdjustmentTaxCode != null)
                    {
                        taxCode = AdjustmentTaxCode.BusinessObject;
                    }
                    SetAdjustmentAmount(taxCode, value);
                }
            }
        }

        private void SetAdjustmentAmount(ITaxCode taxCode, decimal amount)
        {
            // The service is called only when an income account is present; otherwise the rounded
            // amount is written straight into the business object's AdjustmentAmount.
            if (IncomeAccount != null)
            {
                // Applies the same two-place midpoint-to-even rounding as the fee. There is no
                // cached tax wrapper to clear because AdjustmentTaxTransaction builds a new one on
                // each read.
                var bankDepositAdjustments = TaxService.SetAdjustmentTax(BusinessObject, taxCode, decimal.Round(amount, 2));
                InjectBusinessObject(bankDepositAdjustments);
            }
            else
            {
                AdjustmentAmountMutable.Value = decimal.Round(amount, 2);
            }
        }

        private UIAccount _incomeAccount;

        /// <summary>
        /// The income account
        /// </summary>
        [BusinessEntityPropertyMapping("IncomeAccountId")]
        public UIAccount IncomeAccount
        {
            get
            {
                if (_incomeAccount == null)
                {
                    _incomeAccount = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.IncomeAccountId);
                }
                return _incomeAccount;
            }
            set
            {
                // Mirrors ExpenseAccount: it stores the id and recalculates with the income
                // account's linked tax code. Clearing the account only nulls the id.
                if (_incomeAccount != value)
                {
                    _incomeAccount = value;
                    if (value != null)
                    {
                        BusinessObject.IncomeAccountId = value.Id;
                        if (value.LinkedTaxCode != null)
                        {
                            SetAdjustmentAmount(value.LinkedTaxCode.BusinessObject, AdjustmentAmount);
                        }
                        else
                        {
                            SetAdjustmentAmount(null, AdjustmentAmount);
                        }
                    }
                    else
                    {
                        BusinessObject.IncomeAccountId = null;
                    }
                }
            }
        }

        /// <summary>
        /// The event identification code of the adjustment.
        /// </summary>  
        [BusinessEntityPropertyMapping("AdjustmentEventId")]
        public string AdjustmentEventId
        {
            get
            {
                return BusinessObject.AdjustmentEventId;
            }
            set
            {
                // Unlike FeeEventId, null and empty values are accepted and written through.
                if (BusinessObject.AdjustmentEventId != value)
                {
                    BusinessObject.AdjustmentEventId = value;
                }
            }
        }

        private UIJob _adjustmentJob;
        /// <summary>
        /// The job
        /// </summary>
        [BusinessEntityPropertyMapping("AdjustmentJobId")]
        public UIJob AdjustmentJob
        {
            get
            {
                // Lazily built from AdjustmentJobId and cached until a new job is assigned.
                if (_adjustmentJob == null)
                {
                    _adjustmentJob = BuildUIObject<IJobService, IJob, UIJob>(BusinessObject.AdjustmentJobId);
                }
                return _adjustmentJob;
            }
            set
            {
                if (_adjustmentJob != value)
                {
                    _adjustmentJob = value;
                    if (value != null)
                    {
                        BusinessObject.AdjustmentJobId = value.Id;
                    }
                    else
                    {
                        BusinessObject.AdjustmentJobId = null;
                    }
                }
            }
        }

        /// <summary>
        /// The date of the transaction
        /// </summary>
        [BusinessEntityPropertyMapping("AdjustmentDateOccurred")]
        public DateTime AdjustmentDateOccurred
        {
            get
            {
                return BusinessObject.AdjustmentDateOccurred;
            }
            set
            {
                // Same as the fee date: a real change re-applies the adjustment tax code so tax is
                // recalculated.
                if (value != BusinessObject.AdjustmentDateOccurred)
                {
                    BusinessObject.AdjustmentDateOccurred = value;
                    ResetAdjustmentTaxTransaction();
                }
            }
        }

        private string _adjustmentMemo;
        /// <summary>
        /// A brief explanation of the transaction
        /// </summary>
        [BusinessEntityPropertyMapping("AdjustmentMemo")]
        public string AdjustmentMemo
        {
            // Reads only the local field, which starts null; the setter keeps the business object
            // in step.
            get { return _adjustmentMemo; }
            set
            {
                if (_adjustmentMemo != value)
                {
                    _adjustmentMemo = value;
                    BusinessObject.AdjustmentMemo = value;
                }
            }
        }

        /// <summary>
        /// The tax transaction
        /// </summary>
        [BusinessEntityPropertyMapping("AdjustmentTaxTransaction")]
        public UITaxTransaction AdjustmentTaxTransaction
        {
            get
            {
                // Not cached: every read builds a new wrapper, or returns null when the business
                // object has no adjustment tax transaction.
                return BusinessObject.AdjustmentTaxTransaction == null ? null : BuildUIObject<ITaxTransaction, UITaxTransaction>(BusinessObject.AdjustmentTaxTransaction);
            }
        }

        private UITaxCode _adjustmentTaxCode;
        /// <summary>
        /// The tax type for the tax transaction
        /// </summary>
        [BusinessEntityPropertyMapping("AdjustmentTaxCodeId")]
        public UITaxCode AdjustmentTaxCode
        {
            get
            {
                return _adjustmentTaxCode;
            }
            set
            {
                // As with the fee, the service call runs before the field is stored.
                if (_adjustmentTaxCode != value)
                {
                    if (value != null)
                    {
                        SetAdjustmentAmount(value.BusinessObject, AdjustmentAmount);
                    }
                    else
                    {
                        SetAdjustmentAmount(null, AdjustmentAmount);
                    }
                    _adjustmentTaxCode = value;
                }
            }
        }

        private bool _adjustmentIsTaxExclusive;

        /// <summary>
        /// Defines if the amount excludes the tax
        /// </summary>
        public bool AdjustmentIsTaxExclusive
        {
            get { return _adjustmentIsTaxExclusive; }
            set
            {
                // Works like FeeIsTaxExclusive: going inclusive adds the current tax total to
                // AdjustmentAmount and going exclusive subtracts it. The assignment then calls the
                // service again.
                if (value != _adjustmentIsTaxExclusive)
                {
                    _adjustmentIsTaxExclusive = value;
                    if (!value)
                    {
                        if (AdjustmentTaxTransaction != null)
                        {
                            AdjustmentAmount = AdjustmentAmount + AdjustmentTaxTransaction.TotalAmount.Value;
                        }
                    }
                    else
                    {
                        if (AdjustmentTaxTransaction != null)
                        {
                            AdjustmentAmount = AdjustmentAmount - AdjustmentTaxTransaction.TotalAmount.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the tax amount of the transaction (read-only)
        /// </summary>
        [MultiCurrencyAmountMapping("AdjustmentTaxAmountAmount")]
        public decimal AdjustmentTaxAmount
        {
            get
            {
                // Returns zero when there is no adjustment tax transaction.
                if (AdjustmentTaxAmountAmount == null)
                    return decimal.Zero;
                else
                    return AdjustmentTaxAmountAmount.Value;
            }
        }
        public IUIAmount AdjustmentTaxAmountAmount
        {
            get
            {
                if (AdjustmentTaxTransaction != null)
                {
                    return AdjustmentTaxTransaction.TotalAmount;
                }
                return null;
            }
        }

        /// <summary>
        /// Re-applies the current tax code so that the tax of the current tax transaction is recalculated.
        /// </summary>
        private void ResetAdjustmentTaxTransaction()
        {
            // Does nothing without a tax transaction or when AdjustmentTaxCode is null. Going
            // through null forces the setter to run twice and finish on the original code.
            if (AdjustmentTaxTransaction != null)
            {
                var taxCode = AdjustmentTaxCode;
                AdjustmentTaxCode = null;
                AdjustmentTaxCode = taxCode;
            }
        }

        private UICategoryLookup _adjustmentCategory;

        /// <summary>
        /// Gets or sets the category for the grouping of financial reporting.
        /// </summary>        
        [BusinessEntityPropertyMapping("AdjustmentCategoryId")]
        public UICategoryLookup AdjustmentCategory
        {
            get
            {
                // Lazily looked up from AdjustmentCategoryId. After the category is set to null,
                // the next read looks it up again from the null id.
                if (_adjustmentCategory == null)
                {
                    _adjustmentCategory = BuildLookup<UICategoryLookup, ICategoryLookup>(BusinessObject.AdjustmentCategoryId);
                }
                return _adjustmentCategory;
            }
            set
            {
                if (_adjustmentCategory != value)
                {
                    _adjustmentCategory = value;
                    if (value != null)
                    {
                        BusinessObject.AdjustmentCategoryId = value.Id;
                    }
                    else
                    {
                        BusinessObject.AdjustmentCategoryId = null;
                    }
                }
            }
        }

        #endregion
       
        #region IUITaxInformationList Members

        /// <summary>
        /// The list always holds exactly one item, this object. Its content depends on IsFee.
        /// </summary>
        IEnumerable<IUITaxInfomationListItem> IUITaxInformationList.GetListItems()
        {
            return new IUITaxInfomationListItem[] { this }.AsEnumerable();
        }

        #endregion

        #region IUITaxInfomationListItem

        UITaxTransactionComponentList IUITaxInfomationListItem.TaxComponents
        {
            get 
            {
                // Returns the components of whichever half IsFee selects, or null when that half
                // has no tax transaction.
                if (IsFee)
                {
                    return FeeTaxTransaction == null ? null : FeeTaxTransaction.Component;
                }
                else
                {
                    return AdjustmentTaxTransaction == null ? null : AdjustmentTaxTransaction.Component;
                }
            }
        }

        [MultiCurrencyAmountMapping("FeeAmountMutable")]
        decimal IUITaxInfomationListItem.TaxableAmount
        {
            // Reads the business object's stored amount rather than the UI-entered field. After
            // tax-inclusive handling, these two values can differ.
            get 
            {
                if (IsFee)
                {
                    return FeeAmountMutable.Value;
                }
                else
                {
                    return AdjustmentAmountMutable.Value;
                }
            }
        }

        /// <summary>
        /// Only tax-inclusive amounts are changed. The stored amount becomes the UI amount minus
        /// the tax. Example: FeeAmount 110 with FeeTaxAmount 10 stores 100, and exclusive amounts
        /// are left as they are.
        /// </summary>
        void IUITaxInfomationListItem.CalculateTaxableAmount()
        {
            if (IsFee)
            {
                if (!FeeIsTaxExclusive)
                {
                    BusinessObject.FeeAmount.Value = FeeAmount - FeeTaxAmount;
                }
            }
            else
            {
                if (!AdjustmentIsTaxExclusive)
                {
                    BusinessObject.AdjustmentAmount.Value = AdjustmentAmount - AdjustmentTaxAmount;
                }
            }
        }

        /// <summary>
        /// Recalculates the selected half only when its amount is non-zero and its account is set.
        /// It uses the currently chosen tax code, so a zero amount or a missing account leaves the
        /// existing tax as it is.
        /// </summary>
        void IUITaxInfomationListItem.CalculateTaxAmount()
        {
            if (IsFee)
            {
                if (FeeAmount != decimal.Zero && ExpenseAccount != null)
                {
                    ITaxCode taxCode = null;
                    if (FeeTaxCode != null)
                    {
                        taxCode = FeeTaxCode.BusinessObject;
                    }
                    SetFeeAmount(taxCode, FeeAmount);
                }
            }
            else
            {
                if (AdjustmentAmount != decimal.Zero && IncomeAccount != null)
                {
                    ITaxCode taxCode = null;
                    if (AdjustmentTaxCode != null)
                    {
                        taxCode = AdjustmentTaxCode.BusinessObject;
                    }
                    SetAdjustmentAmount(taxCode, AdjustmentAmount);
                }
            }
        }

        #endregion

        /// <summary>
        /// Always returns 0 regardless of the business object.
        /// </summary>
        public override int? GetIdentity()
        {
            return 0;
        }

        /// <summary>
        /// The base rules come first, and the FeeEventId pattern rule is added only when one is
        /// found.
        /// </summary>
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            var list = base.ExtendUIRules(uiRules).ToList();
            var feeEventIdRegularExpressionMatchUIRule = GetFeeEventIdRegularExpressionMatchUIRule();
            if (feeEventIdRegularExpressionMatchUIRule != null)
            {
                list.Add(feeEventIdRegularExpressionMatchUIRule);
            }
            return list;
        }

        /// <summary>
        /// Reuses the cash payment event's regular-expression rule so that FeeEventId is validated
        /// against the same pattern, re-targeted at this type's FeeEventId.
        /// </summary>
        private IUIBusinessRuleDescriptor GetFeeEventIdRegularExpressionMatchUIRule()
        {
            var uiRules = Context.GetObjectRules(typeof(UICashPaymentEvent));
            if (uiRules != null)
            {
                // Matches on the StatementText property and the RegularExpressionMatch rule tag;
                // the first match wins.
                var matchUIRule = uiRules.FirstOrDefault(rule => rule.PropertyName == "StatementText" && rule.RuleTag == "CommonBusinessRules.RegularExpressionMatch");
                if (matchUIRule != null)
                {
                    return new UIBusinessRuleDescriptor(GetType(), "FeeEventId", matchUIRule);
                }
            }

            // Fallback when the UI rules have no match: the service must implement IValidator, and
            // its rules for ICashPaymentEvent are searched on the Text01 property instead.
            var service = ((IServiceCreator)Context).CreateService<IIntCashPaymentEventService>(false);
            var intCashPaymentBusinessRules = ((IValidator)service).GetValidationRules(typeof(ICashPaymentEvent));

            if (intCashPaymentBusinessRules != null)
            {
                var matchIntBusinessRule = intCashPaymentBusinessRules.FirstOrDefault(rule => rule.PropertyName == "Text01" && rule.RuleTag == "CommonBusinessRules.RegularExpressionMatch");
                if (matchIntBusinessRule != null)
                    return new UIBusinessRuleDescriptor(GetType(), "FeeEventId", matchIntBusinessRule);
            }
            // Returns null when neither source has a matching rule, so ExtendUIRules adds nothing.
            return null;
        }
    }
}
