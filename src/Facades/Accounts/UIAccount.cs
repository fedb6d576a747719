/*
 * Wraps an IAccount business object for the UI, exposing its fields as properties that are mapped
 * by attribute to business entity property names. UI objects derived from it (opening balance,
 * current balance, tax code, currency lookup, account lookup) are built on first read and cached
 * in private fields. Balances load lazily. GetAccountBalance looks for a balance already held by
 * the container of the current context type, and only when it finds none does SetCurrentBalances
 * call the account balance service. InjectCurrentBalance lets a caller fill those caches ahead of
 * time. The AccountNumber and SubType setters both go through SetIdentivier, and
 * OnValidationSuccess adjusts banking details and cash-flow classification after the sub type
 * validates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Common;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Domain.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Budgets;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.Utilities.ARLive.Account;
using IAmount = VALNEVIK.Huxley.API.Core.IAmount;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    /// <summary>
    /// Cached UI objects are only replaced by their own setters or by InjectCurrentBalance, so
    /// later changes to the business object do not reach a cache that is already filled.
    /// </summary>
    public class UIAccount : UIEntity<IAccount>, IConvertible
    {
        /// <summary>
        /// Wrapper around BusinessObject.OpeningBalance, built once by OpeningBalanceMutable; the
        /// OpeningBalance getter and setter both go through it.
        /// </summary>
        private IUIMutableAmount _openingBalanceMutable;
        private IUIAmount _currentBalance;
        /// <summary>
        /// Stays null for accounts without ForeignCurrencyId, and while it is null the getter
        /// retries the load.
        /// </summary>
        private decimal? _currentBalanceForeign;
        
       
        
        //this property will only be used to store cached decimal value 
        private decimal? _currentBalanceDecimal;
        /// <summary>
        /// Holds the last non-zero opening balance seen when IsHeader changes, so it can be written
        /// back when the header flag is cleared.
        /// </summary>
        private decimal _openingBalance;
        private UITaxCode _taxCode;
        private const int LocalCurrencyId = 0;
        private UICurrencyLookup _linkedCurrency;
        /// <summary>
        /// Null means not yet computed; IsLinked fills it from Context.DefaultAccounts and
        /// ResetLinkedAccount clears it.
        /// </summary>
        private bool? _isLinked;
        /// <summary>
        /// The sub type as last seen by OnValidationSuccess, used there to detect a change.
        /// </summary>
        private SubAccountType _subType;

        private UIAccountLookup domainObject;

        public UIAccount(IAccount account)
            : base(account)
        {
            // Snapshot taken at construction, so the first OnValidationSuccess only reacts to a
            // sub type that differs from the loaded one.
            _subType = SubType;
        }

        #region Public Properties

        public IUIMutableAmount OpeningBalanceMutable
        {
            get
            {
                if (_openingBalanceMutable == null)
                {
                    _openingBalanceMutable =
                        this.BuildUIObject<VALNEVIK.Huxley.API.Core.IMutableAmount, Common.UIMutableAmount>(BusinessObject.OpeningBalance);
                }
                return _openingBalanceMutable;
            }
        }

        [MultiCurrencyAmountMapping("OpeningBalanceMutable")]
        [BusinessEntityPropertyMapping("OpeningBalance")]
        public decimal OpeningBalance
        {
            // Reads the amount's local-currency value when the account displays in local currency,
            // and its plain Value otherwise; the setter writes Value in both modes.
            get { return BusinessObject.DisplayInLocalCurrency ? ((IUIAmount)OpeningBalanceMutable).ValueInLocalCurrency : OpeningBalanceMutable.Value; }
            set { OpeningBalanceMutable.Value = value; }
        }

        public decimal OpeningBalanceForeign
        {
            get { return BusinessObject.OpeningBalanceForeign; }
            set { BusinessObject.OpeningBalanceForeign = value; }
        }

        public IUIAmount CurrentBalance
        {
            get
            {
                if (_currentBalance == null)
                {
                    // Loads both balance caches at once; if no balance is found anywhere, the
                    // getter returns null.
                    SetCurrentBalances();
                }
                return _currentBalance;
            }
            set { _currentBalance = value; }
        }

        public decimal? CurrentBalanceForeign
        {
            get
            {
                if (_currentBalanceForeign == null)
                {
                    // Only foreign-currency accounts trigger a load here, so local accounts return
                    // null without any service call.
                    if (ForeignCurrencyId != null)
                    {
                        SetCurrentBalances();
                            
                    }
                }
                
                return _currentBalanceForeign;
            }
            set
            {
                _currentBalanceForeign = value;
            }
        }

        private void SetCurrentBalances()
        {
            // Prefers a balance already held by the context's container, and calls the service,
            // which computes the balance, only when none is found.
            var accountBalance = GetAccountBalance() ?? GetAccountBalanceByServiceCall();
            
            if (accountBalance == null)
        {
                return;
        }

                // Each cache is filled only while it is still empty, so a value injected or
                // assigned earlier is kept.
                if (_currentBalance == null)
        {
                    _currentBalance = this.BuildUIObject<VALNEVIK.Huxley.API.Core.IAmount, Common.UIAmount>(accountBalance.CurrentBalance);
            }

                if (_currentBalanceForeign == null)
        {
                    if (ForeignCurrencyId != null)
                    {
                        _currentBalanceForeign = accountBalance.CurrentBalanceForeign;
                    }
                }
            }

        public void InjectCurrentBalance(IAccountBalance accountBalance)
        {
            // Balances for other accounts are ignored, so a caller can offer any balance without
            // checking it first; this path also fills the decimal cache, which SetCurrentBalances
            // does not.
            if (accountBalance != null && accountBalance.AccountId == this.Id)
            {
                _currentBalance = this.BuildUIObject<Huxley.API.Core.IAmount, UIAmount>(accountBalance.CurrentBalance);
                _currentBalanceDecimal = accountBalance.CurrentBalance.Value;
                // Local-currency accounts get a null foreign balance, the same state the lazy
                // getter leaves them in.
                _currentBalanceForeign = ForeignCurrencyId != null ? accountBalance.CurrentBalanceForeign : (decimal?)null;
            }
        }

            public bool IsForeignCurrency
            {
                get { return ForeignCurrencyId != null; }
            }

        /// <summary>
        /// Resolution order: a foreign account returns its foreign balance, or zero if there is
        /// none. Otherwise it uses the context container's balance, then the account lookup's
        /// CurrentBalance if no balance object is built yet, then the cached decimal. Failing all
        /// of these it uses CurrentBalance.Value, or zero.
        /// </summary>
        public decimal CurrentBalanceDecimal
        {
            get
            {
                if (IsForeignCurrency)
                {
                    return CurrentBalanceForeign ?? 0;
                }
                // The container balance is read fresh on each call and is not cached.
                var accountBalance = GetAccountBalance();
                if (accountBalance != null && accountBalance.CurrentBalance != null)
                {
                    return accountBalance.CurrentBalance.Value;
                }

                // With no balance object built yet, the lookup value replaces whatever decimal was
                // cached.
                if (_currentBalance == null)
                {
                    IAccountLookup ret;
                    if (this.Context != null)
                    {
                        if (this.Context.TryGetLookupObject<IAccountLookup>(Id, out ret))
                        {
                            _currentBalanceDecimal = ret.CurrentBalance;
                        }
                    }
                }
                if (_currentBalanceDecimal == null)
                {
                    // Reading CurrentBalance here may trigger the service call; if no balance is
                    // found the result is zero.
                    _currentBalanceDecimal = CurrentBalance != null ? CurrentBalance.Value : decimal.Zero;
                }
                return _currentBalanceDecimal.Value;
            }
        }

        public int? ForeignCurrencyId
        {
            get { return BusinessObject.ForeignCurrencyId; }
        }

        public string ForeignCurrencyCode
        {
            get
            {
                // A local-currency account has no code; a missing context or a currency lookup
                // that fails also yields null.
                if (ForeignCurrencyId == null)
                {
                    return null;
                }
                
                ICurrencyLookup ret;

                if (this.Context != null)
                {
                    if (this.Context.TryGetLookupObject<ICurrencyLookup>(ForeignCurrencyId.Value, out ret))
                    {
                            return ret.Code;
                    }
                }
                
                return null;
            }
        }

        /// <summary>
        /// Calls AccountBalanceService to retrieve balance.  This indirectly calculates the account balance which is not good for one by one iteration during subhead creation. 
        /// </summary>
        private IAccountBalance GetAccountBalanceByServiceCall()
        {
            int accountId = BusinessObject.Id;

            // An unsaved account (Id 0) has no stored balance, so no service is created.
            if (accountId == 0)
            {
                return null;
            }

            // The context is cast to IServiceCreator without a type check, so this path needs a
            // context that implements it.
            var accountBalanceService =
                ((IServiceCreator)this.Context).CreateService<IAccountBalanceService>(false);
            return accountBalanceService.GetItemByAccountId(accountId);
        }
        private IAccountBalance GetAccountBalance()
        {
            int accountId = BusinessObject.Id;
            if (accountId == 0)
            {
                return null;
            }

            // Each known context type keeps its balance in a differently shaped container, and the
            // first matching type decides the result. Any other context type yields null, which
            // sends SetCurrentBalances to the service.
            if (this.Context is AccountContext)
            {
                var accountContainer = ((AccountContext)this.Context).GetContainerObject();
                return accountContainer.AccountBalance;
            }
            
            if (this.Context is BalancesAccountContext)
            {
                var balancesAccountContainer = ((BalancesAccountContext)this.Context).GetContainerObject();
                // SingleOrDefault throws if the list holds more than one balance for this account,
                // and returns null if it holds none.
                return balancesAccountContainer.AccountBalances.SingleOrDefault(a => a.AccountId == accountId);
            }
            
            if (this.Context is BankRegisterContext)
            {
                var bankRegisterContainer = ((BankRegisterContext)this.Context).GetContainerObject();
                // Without an account container the method goes on to check the remaining context
                // types.
                if (bankRegisterContainer.AccountContainer != null)
                {
                    return bankRegisterContainer.AccountContainer.AccountBalance;
                }
            }
            
            if (this.Context is ReconcileAccountsContext)
            {
                var reconcileAccountsContainer = ((ReconcileAccountsContext)this.Context).GetContainerObject();
                if (reconcileAccountsContainer.AccountBalance != null)
                {
                    return reconcileAccountsContainer.AccountBalance;
                }
            }

            if (this.Context is PayLiabilitiesContext)
            {
                var payLiabilitiesContainer = ((PayLiabilitiesContext)this.Context).GetContainerObject();
                if (payLiabilitiesContainer.AccountBalance != null)
                {
                    return payLiabilitiesContainer.AccountBalance;
                }
            }
            return null;
        }
        
        [BusinessEntityPropertyMapping("ParentAccountId")]
        public UIAccount Parent
        {
            get
            {
                var ret = BusinessObject.ParentAccountId.HasValue;
                return null;
            }
        }

        [BusinessEntityPropertyMapping("ReportSubtotal")]
        public bool ReportSubtotal
        {
            get { return BusinessObject.ReportSubtotal; }
            set { BusinessObject.ReportSubtotal = value; }
        }

        [BusinessEntityPropertyMapping("IsCredit")]
        public bool IsCredit
        {
            get { return BusinessObject.IsCredit; }
        }


        [BusinessEntityPropertyMapping("ClassificationForStatementOfCashFlow")]
        public CashFlowClassification CASHFlowClassification
        {
            get { return BusinessObject.ClassificationForStatementOfCashFlow; }
            set { BusinessObject.ClassificationForStatementOfCashFlow = value; }
        }

        [BusinessEntityPropertyMapping("DisplayInLocalCurrency")]
        public bool DisplayInLocalCurrency
        {
            get { return BusinessObject.DisplayInLocalCurrency; }
            set { BusinessObject.DisplayInLocalCurrency = value; }
        }

        /// <summary>
        /// Two-way mapping onto DisplayInLocalCurrency: any mode other than LocalCurrency is stored
        /// as false and reads back as Foreign.
        /// </summary>
        public DisplayMultiCurrencyAmountMode DisplayAccountAmountsOption
        {
            get { return DisplayInLocalCurrency ? DisplayMultiCurrencyAmountMode.LocalCurrency : DisplayMultiCurrencyAmountMode.Foreign; }
            set { DisplayInLocalCurrency = value == DisplayMultiCurrencyAmountMode.LocalCurrency; }
        }

        public int Level
        {
            get { return BusinessObject.Level; }
        }

        /// <summary>
        /// For Sort and Filter
        /// </summary>
        [BusinessEntityPropertyMapping("AccountType")]
        public AccountType AccountType
        {
            get { return BusinessObject.AccountType; }
        }

        public string AccountTypeText
        {
            // With no context, the product profile is passed as null.
            get { return AccountType.GetLocalisedText(this.Context != null ? this.Context.ProductProfile : null); }
        }

        /// <summary>
        /// Set on every IsHeaderAccount assignment, and true only when that assignment turns a
        /// header into a non-header account.
        /// </summary>
        public bool IsSwitchedToHeaderAccount { get; set; }

        [BusinessEntityPropertyMapping("IsHeader")]
        public bool IsHeaderAccount
        {
            get { return BusinessObject.IsHeader; }
            // Example: setting a header account whose _openingBalance is 500 to false writes 500
            // back to the opening balance, and zeroes the cached decimal balance unless it is 500.
            // Setting a normal account with opening balance 200 to true stores 200 in
            // _openingBalance before changing IsHeader. If that account is new, the opening
            // balance and _openingBalance are both reset to zero.
            set
            {
                // if header account is switched from header account to normal account
                IsSwitchedToHeaderAccount = BusinessObject.IsHeader && !value;
                // The switch was detected from the old IsHeader value, so this block must come
                // before IsHeader is assigned below.
                if (IsSwitchedToHeaderAccount)
                {
                    BusinessObject.OpeningBalance.Value = _openingBalance;
                    if (_currentBalanceDecimal != _openingBalance)
                    {
                        _currentBalanceDecimal = 0.00m;
                    }
                }
                //set header attribute only if current value is different
                if (BusinessObject.IsHeader != value)
                {
                    if (BusinessObject.OpeningBalance.Value != decimal.Zero)
                    {
                        _openingBalance = BusinessObject.OpeningBalance.Value;
                    }
                    BusinessObject.IsHeader = value;
                }
                // A new header account is left with no opening balance.
                if (value && BusinessObject.IsNew && BusinessObject.OpeningBalance.Value != decimal.Zero)
                {
                    BusinessObject.OpeningBalance.Value = _openingBalance = 0m;
                }
            }
        }

        [BusinessEntityPropertyMapping("IsPostable")]
        public bool IsPostableAccount
        {
            get { return BusinessObject.IsPostable; }
        }

        [BusinessEntityPropertyMapping("IsPaymentAccount")]
        public bool IsCheckingAccount
        {
            get { return BusinessObject.IsPaymentAccount; }
        } 

        [BusinessEntityPropertyMapping("AccountName")]
        public string AccountName
        {
            get { return BusinessObject.AccountName; }
            set { BusinessObject.AccountName = value; }
        }


        public string Identifier
        {
            get{ return BusinessObject.Identifier; }
        }

	/// <summary>
	/// Formatting is delegated to UIAccountFormatter using AccountType, Identifier and AccountName.
	/// </summary>
	public string GetAccountNumberAndName(int numberOfSpaces = 1)
		=> UIAccountFormatter.AccountNumberAndName(AccountType, Identifier, AccountName, numberOfSpaces);

        [BusinessEntityPropertyMapping("IsVisible")]
        public bool IsInactiveAccount
        {
            // Inverse of the business flag: an account is inactive when it is not visible.
            get { return !BusinessObject.IsVisible; }
            set { BusinessObject.IsVisible = !value; }
        }

        [BusinessEntityPropertyMapping("TaxCodeId")]
        public UITaxCode LinkedTaxCode
        {
            get
            {
                if (_taxCode == null)
                {
                    // Resolved from TaxCodeId through the tax code service on first read, then
                    // cached.
                    _taxCode = this.BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.TaxCodeId);
            }
                return _taxCode;
        }
            set
            {
                // Passing null clears the link by storing a null TaxCodeId.
                if (value != null)
                {
                    BusinessObject.TaxCodeId = value.Id;
                }
                else
                {
                    BusinessObject.TaxCodeId = null;
        }
            }
        }

        [BusinessEntityPropertyMapping("SubType")]
        public SubAccountType SubType
        {
            get { return BusinessObject.SubType; }
            set
            {
                BusinessObject.SubType = value;
                // Reapplies the current account number after the sub type changes, using the same
                // rules as the AccountNumber setter.
                SetIdentivier(AccountNumber);
            }
        }

        public int AccountTypeValue
        {
            get
            {
                return (int)BusinessObject.AccountType;
            }
        }

        public string DisplayAccountText 
        {
            get
            {
                if (BusinessObject.AccountType == AccountType.ControlAccounts)
                {
                    return "      "; // use blank since we donot want MSXItem code as 0 to be displayed.
                }

                return Identifier;
            }
        }

        [BusinessEntityPropertyMapping("AccountantLinkCode")]
        public string AccountantLinkCode
        {
            get { return BusinessObject.AccountantLinkCode; }
            set { BusinessObject.AccountantLinkCode = value; }
        }

        public UIAccountBankDetail BankingDetails
        {
            get
            {
                // Bank and credit card accounts get an empty bank detail from the account service
                // on first read; for other sub types this stays null and the getter returns null.
                if (BusinessObject.BankingDetails == null)
                {
                    if (SubType == SubAccountType.Bank || SubType == SubAccountType.CreditCard)
                    {
                        //Get new banking details class from service
                        IAccountService accountService =
                            ((IServiceCreator)this.Context).CreateService<IAccountService>(false);
                        if (accountService != null)
                        {
                            BusinessObject.BankingDetails = accountService.GetNewAccountBankDetail();
                        }
                    }
                }
                
                if (BusinessObject.BankingDetails != null)
                {
                    return this.BuildUIObject<IAccountBankDetail, UIAccountBankDetail>(BusinessObject.BankingDetails);
                }

                return null;
            }
        }

        public UIAccountBudgetList Budgets
        {
            get{return null;}
        }

        public bool IsBalanceSheetAccount
        {
            get { return BusinessObject.IsBalanceSheetAccount; }
        }

        public bool IsProfitAndLossAccount
        {
            get { return BusinessObject.IsProfitAndLossAccount; }
        }

        [BusinessEntityPropertyMapping("AccountDescription")]
        public string AccountDescription
        {
            get { return BusinessObject.AccountDescription; }
            set { BusinessObject.AccountDescription = value; }
        }

        public UICurrencyLookup LinkedCurrency
        {
            get
            {
                // When ForeignCurrencyId is null, the lookup is requested for id 0.
                return _linkedCurrency ??
                    (_linkedCurrency =
                     this.BuildLookup<UICurrencyLookup, ICurrencyLookup>(BusinessObject.ForeignCurrencyId.GetValueOrDefault()));
            }
            set
            {
                _linkedCurrency = value;
                // Clearing the currency stores a null ForeignCurrencyId; in every case the cached
                // lookup becomes the value that was passed in.
                if (_linkedCurrency == null)
                {
                    BusinessObject.ForeignCurrencyId = null;
                    return;
                }
                //In case of No Currency, passed id is zero. i.e. Local currency id = '0'
                int? currencyId = _linkedCurrency.Id != 0 ? (int?)_linkedCurrency.Id : null;
                BusinessObject.ForeignCurrencyId = currencyId;
        }
        }

        #region Account Number
        [BusinessEntityPropertyMapping("Identifier")]
        public string AccountNumber
        {
            get
            {
                string accountNumber = AccountUtility.GetAccountNumberFromIdentifier(BusinessObject.Identifier);                
                int accNum;
                // Example: a new account whose number parses as 0, such as "0000", shows an empty
                // number, matching how SetIdentivier blanks it; a non-numeric number is returned
                // unchanged.
                if (IsNew && !string.IsNullOrEmpty(accountNumber) && int.TryParse(accountNumber, out accNum) &&
                    accNum == 0)
                {
                    return string.Empty;
                }

                return accountNumber;
            }
            set
            {
                SetIdentivier(value);
            }
        }

        /// <summary>
        /// Example: a new account given "12" pads to "1200" and parses to 1200, so the identifier
        /// becomes FormatAccountNumber(type, 1200). Given "" or "0", a new account only blanks its
        /// identifier. For a saved account, "" pads to "0000" and is formatted as 0, while null
        /// fails to parse and leaves the identifier unchanged.
        /// </summary>
        private void SetIdentivier(string accountNumber)
        {
            //IdentifierUtility increments the identifier values when saving. 
            //In the event a user enters 0000(or 0), the identifier should be manually blanked out
            int accNum;
            if (IsNew)
            {
                if (string.IsNullOrEmpty(accountNumber) || (int.TryParse(accountNumber, out accNum) && accNum == 0))
                {
                    if (!String.IsNullOrEmpty(BusinessObject.Identifier))
                    {
                        BusinessObject.Identifier = string.Empty;
                    }
                    return;
                }
            }

            int value;
            // Right-padding to four characters makes "7" become 7000; longer entries are kept as
            // typed, and text that does not parse leaves the identifier unchanged.
            if (int.TryParse(accountNumber?.PadRight(4, '0'), out value))
            {
                BusinessObject.Identifier = AccountUtility.FormatAccountNumber((int)BusinessObject.AccountType, value);
            }
        }  
        #endregion 
       
        public string PaddedAccountNumber
        {
            get { return UIAccountFormatter.PaddedAccountNumber(AccountType, Level, Identifier); }
        }

        [BusinessEntityPropertyMapping("AccountName")]
        public string PaddedAccountName
        {
            // Level-based indentation is applied by UIAccountFormatter.
            get { return UIAccountFormatter.PaddedAccountName(Level, AccountName); }
        }
        
        public string GroupedAccountTypeText
        {
            // A header account shows its account type text, and any other account its sub type
            // text.
            get { return IsHeaderAccount ? AccountType.GetLocalisedText(this.Context != null ? this.Context.ProductProfile : null) : SubType.GetLocalisedText(this.Context != null ? this.Context.ProductProfile : null); }
        }

        public string LinkedTaxCodeCode
        {
            // The code is trimmed; with no linked tax code the result is an empty string.
            get { return LinkedTaxCode != null ? LinkedTaxCode.Code.Trim() : string.Empty; }
        }
        
        public bool IsLinked
        {
            get
            {
                // do this a little court-style as the linked account information
                // is loaded within the page load. if no account has been specified
                // as linked, then the scenario appears to persist throughout the lifecycle
                // of the page.
                if (_isLinked == null)
                    _isLinked = this.Context.DefaultAccounts.Any(a => a.AccountId == Id);
                
                // Once computed, the result is kept until ResetLinkedAccount clears it.
                return _isLinked.GetValueOrDefault(false);
            }
            }

        public string IsLinkedText
        {
            // A non-empty marker for a linked account, an empty string otherwise.
            get { return IsLinked ? "ü" : string.Empty; }
        }

        public bool ResetLinkedAccount()
        {
            var prev = IsLinked;
            _isLinked = null;
            // Recomputes IsLinked from the context and reports whether it changed; for example,
            // true before and false after returns true.
            return prev != IsLinked;
    }
        #endregion
        #region Protected and Private Methods

        protected override void OnValidationSuccess(string propertyName)
        {
            // Runs for an empty property name or for SubType.
            if (propertyName == string.Empty || propertyName == "SubType")
            {

                // Bank and credit card sub types need bank details, which are created once; any
                // other sub type drops them.
                if (SubType == SubAccountType.Bank || SubType == SubAccountType.CreditCard)
                {
                    //Get new banking details class from service.
                    if (BusinessObject.BankingDetails == null)
                    {
                        var accountService = ((IServiceCreator)this.Context).CreateService<IAccountService>(false);
                        if (accountService != null)
                        {
                            BusinessObject.BankingDetails = accountService.GetNewAccountBankDetail();
                        }
                    }
                }
                else
                {
                    BusinessObject.BankingDetails = null;
                }

                // Cash-flow classification is reset only when the sub type changed since
                // construction or the previous run, so a classification set directly is kept while
                // the sub type stays the same. Accounts receivable maps to Operating, and accounts
                // payable and payroll tax payable map to Financing; other sub types keep their
                // current value.
                if (_subType != SubType)
                {
                    _subType = SubType;
                    if (SubType == SubAccountType.AccountsReceivable)
                    {
                        CASHFlowClassification = CashFlowClassification.Operating;
                    }
                    else
                        if (SubType == SubAccountType.AccountsPayable ||
                            SubType == SubAccountType.PayrollTaxPayable)
                        {
                            CASHFlowClassification = CashFlowClassification.Financing;
                        }
                }
            }
        }

        #endregion

        #region Static Methods

        public static decimal ApplyInversionRule(UIAccount accountEntity, decimal amount)
        {
            return amount;
        }

        #endregion

        #region IConvertible
        /// <summary>
        /// Only ToType to UIAccountLookup is supported; every other conversion throws
        /// NotSupportedException.
        /// </summary>
        TypeCode IConvertible.GetTypeCode()
        {
            return TypeCode.Object;
        }

        bool IConvertible.ToBoolean(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        byte IConvertible.ToByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        char IConvertible.ToChar(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        DateTime IConvertible.ToDateTime(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        decimal IConvertible.ToDecimal(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        double IConvertible.ToDouble(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        short IConvertible.ToInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        int IConvertible.ToInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        long IConvertible.ToInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        sbyte IConvertible.ToSByte(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        float IConvertible.ToSingle(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        string IConvertible.ToString(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Lets Convert.ChangeType turn an account into its lookup object.
        /// </summary>
        object IConvertible.ToType(Type conversionType, IFormatProvider provider)
        {
            if (conversionType == typeof(UIAccountLookup))
            {
                return this.GetUIEntityFromLookup();
            }
            throw new NotSupportedException();
        }

        UInt16 IConvertible.ToUInt16(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        UInt32 IConvertible.ToUInt32(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        UInt64 IConvertible.ToUInt64(IFormatProvider provider)
        {
            throw new NotSupportedException();
        }

        #endregion

        public UIAccountLookup GetUIEntityFromLookup()
        {
            if (this.Context != null)
            {
                // Returns null when there is no context; otherwise the lookup is built once from
                // the account Id and reused.
                if (domainObject == null)
                {
                    domainObject = this.BuildLookup<UIAccountLookup, IAccountLookup>(BusinessObject.Id);
                }
                return domainObject;
            }
            return null;
        }

        #region Validation Overrides

        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules may be null, so they are copied into a new list before the extra rule
            // is added.
            var ret = base.ExtendUIRules(uiRules);
            var result = new List<IUIBusinessRuleDescriptor>();

            if (ret != null)
            {
                result.AddRange(ret);
            }

            // The precision rule for CurrentBalance is appended after the base rules, which keep
            // their order.
            result.Add(
                new UIBusinessRuleDescriptor(this.GetType(),
                    "CurrentBalance",
                    "CommonBusinessRules.DecimalPrecision",
                    "CommonBusinessRules.DecimalPrecision",
                    new List<Huxley.API.Core.Validation.RuleParameter> { new Huxley.API.Core.Validation.RuleParameter { Name = "", Value = "2" }})
            );
            return result;
        }
        #endregion
    }
}
