/*
 * Exposes a list of default account settings as one flat object with a property for each setting
 * type, so each default account can be bound like an ordinary field. UIDefaultAccountList holds
 * the UIDefaultAccount items. UIDefaultAccountsFlat wraps that list and routes each property
 * through FindDefaultAccount or SetDefaultAccount, which look the item up by the setting type's
 * integer value. Each property's BusinessEntityPropertyMapping attribute carries the same setting
 * type as its accessors, and GetObjectByMapping turns a mapped key back into the matching list
 * item. A setting type missing from the list reads as null and ignores writes.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Setup
{
    using VALNEVIK.Huxley.API.Core;
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    /// <summary>
    /// List of UIDefaultAccount facades over IDefaultAccountSetting items.
    /// </summary>
    public class UIDefaultAccountList : UIObjectList<UIDefaultAccount, IDefaultAccountSetting>
    {
        public UIDefaultAccountList()
        {
        }

        public UIDefaultAccountList(System.Collections.Generic.IList<IDefaultAccountSetting> settings)
            : base(settings)
        {
        }
    }

    /// <summary>
    /// Flat view over a UIDefaultAccountList. BusinessObject here is the whole list, not a single
    /// setting.
    /// </summary>
    public class UIDefaultAccountsFlat : UIObject<UIDefaultAccountList>
    {
        public UIDefaultAccountsFlat(UIDefaultAccountList list)
            : base(list)
        {
        }

        /// <summary>
        /// The attribute points at UIDefaultAccount.Account and keys it with this setting type's
        /// integer value, the same value UIDefaultAccount.GetIdentity returns. The attribute and
        /// both accessors must name the same member; otherwise mapping and editing reach different
        /// settings.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.EquityAccountCurrentEarnings)]
        public UIAccount EquityAccountCurrentEarnings
        {
            get 
            { 
                // Returns null when the list holds no setting of this type.
                return FindDefaultAccount(DefaultAccountSettingType.EquityAccountCurrentEarnings); 
            }
            set 
            {
                // Assigning goes to UIDefaultAccount.Account, which marks that item Dirty and
                // copies the account Id, or null, into its AccountId.
                SetDefaultAccount(DefaultAccountSettingType.EquityAccountCurrentEarnings, value); 
            }
        }

        /// <summary>
        /// The first read may build the UIAccount through the account service. Later reads return
        /// the cached instance until that item's Cleanup runs.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.EquityAccountRetainedEarnings)]
        public UIAccount EquityAccountRetainedEarnings
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.EquityAccountRetainedEarnings);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.EquityAccountRetainedEarnings, value);
            }     
        }

        /// <summary>
        /// When no EquityHistoricalBalancing setting exists, the getter returns null and any value
        /// assigned here is discarded without error.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.EquityHistoricalBalancing)]
        public UIAccount EquityHistoricalBalancing
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.EquityHistoricalBalancing); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.EquityHistoricalBalancing, value); 
            }     
        }

        /// <summary>
        /// Each get and set does its own lookup in the list by setting type; nothing is cached on
        /// this flat object.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.BankAccountElectronicPayments)]
        public UIAccount BankAccountElectronicPayments
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.BankAccountElectronicPayments); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.BankAccountElectronicPayments, value); 
            }     
        }

        /// <summary>
        /// Assigning null clears both the setting's AccountId and its cached UIAccount.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.BankAccountUndepositedFunds)]
        public UIAccount BankAccountUndepositedFunds
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.BankAccountUndepositedFunds);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.BankAccountUndepositedFunds, value); 
            }     
        }

        /// <summary>
        /// Assigning the same UIAccount again still marks the setting Dirty.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.CurrencyGainsLosses)]
        public UIAccount CurrencyGainsLosses
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.CurrencyGainsLosses);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.CurrencyGainsLosses, value); 
            }     
        }

        /// <summary>
        /// Dirtiness is tracked on the UIDefaultAccount item, not on this flat object.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.AssetAccountTrackingReceivables)]
        public UIAccount AssetAccountTrackingReceivables
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.AssetAccountTrackingReceivables); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.AssetAccountTrackingReceivables, value); 
            }     
        }

        /// <summary>
        /// An account injected with a matching Id through UIDefaultAccount.InjectAccountBo is what
        /// this getter returns afterwards.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.BankAccountCustomerReceipts)]
        public UIAccount BankAccountCustomerReceipts
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.BankAccountCustomerReceipts);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.BankAccountCustomerReceipts, value); 
            }     
        }

        /// <summary>
        /// The getter hands out the item's cached UIAccount instance, so reads through this
        /// property and through the list see the same object.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.IncomeAccountFreight)]
        public UIAccount IncomeAccountFreight
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.IncomeAccountFreight);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.IncomeAccountFreight, value); 
            }     
        }

        /// <summary>
        /// Setting an account here does not touch the item's ChangeCtr or RowVersion.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.LiabilityAccountCustomerDeposits)]
        public UIAccount LiabilityAccountCustomerDeposits
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.LiabilityAccountCustomerDeposits);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.LiabilityAccountCustomerDeposits, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.ExpenseSalesAccountDiscounts)]
        public UIAccount ExpenseSalesAccountDiscounts
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.ExpenseSalesAccountDiscounts);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.ExpenseSalesAccountDiscounts, value); 
            }     
        }

        /// <summary>
        /// The extra parentheses around the cast in this attribute leave the key value unchanged.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", ((int)DefaultAccountSettingType.IncomeAccountLateCharges))]
        public UIAccount IncomeAccountLateCharges
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.IncomeAccountLateCharges); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.IncomeAccountLateCharges, value); 
            }     
        }

        /// <summary>
        /// Like the other properties, this property writes only when the setting already exists;
        /// SetDefaultAccount never creates one.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.LiabilityAccountTrackingPayables)]
        public UIAccount LiabilityAccountTrackingPayables
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.LiabilityAccountTrackingPayables);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.LiabilityAccountTrackingPayables, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.BankAccountPayingBills)]
        public UIAccount BankAccountPayingBills
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.BankAccountPayingBills); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.BankAccountPayingBills, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.LiabilityAccountItemReceipts)]
        public UIAccount LiabilityAccountItemReceipts
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.LiabilityAccountItemReceipts); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.LiabilityAccountItemReceipts, value); 
            }     
        }

        /// <summary>
        /// The attribute key and the accessor argument both use ExpenseSalesAccountFreight, which
        /// keeps mapping and editing on the same item.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.ExpenseSalesAccountFreight)]
        public UIAccount ExpenseSalesAccountFreight
        {
            get
            {
                return FindDefaultAccount( DefaultAccountSettingType.ExpenseSalesAccountFreight); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.ExpenseSalesAccountFreight, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.AssetAccountSupplierDeposits)]
        public UIAccount AssetAccountSupplierDeposits
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.AssetAccountSupplierDeposits);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.AssetAccountSupplierDeposits, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.ExpenseAccountDiscounts)]
        public UIAccount ExpenseAccountDiscounts
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.ExpenseAccountDiscounts);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.ExpenseAccountDiscounts, value); 
            }     
        }

        /// <summary>
        /// The member name is used exactly as the enum defines it, in the attribute and in both
        /// accessors.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.ExpenseAccountLaterCharges)]
        public UIAccount ExpenseAccountLaterCharges
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.ExpenseAccountLaterCharges);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.ExpenseAccountLaterCharges, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.BankAccountCashPayments)]
        public UIAccount BankAccountCashPayments
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.BankAccountCashPayments); 
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.BankAccountCashPayments, value); 
            }     
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.BankAccountChequePayments)]
        public UIAccount BankAccountChequePayments
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.BankAccountChequePayments);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.BankAccountChequePayments, value); 
            }     
        }

        /// <summary>
        /// After Cleanup on the underlying item, the next read rebuilds the account from the stored
        /// AccountId.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.EmploymentExpenseAccount)]
        public UIAccount EmploymentExpenseAccount
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.EmploymentExpenseAccount);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.EmploymentExpenseAccount, value);
            }
        }

        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.WagesExpenseAccount)]
        public UIAccount WagesExpenseAccount
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.WagesExpenseAccount);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.WagesExpenseAccount, value);
            }
        }

        /// <summary>
        /// The member name is used exactly as the enum defines it, in the attribute and in both
        /// accessors.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UIDefaultAccount), "Account", (int)DefaultAccountSettingType.TaxDeducationsPayableAccount)]
        public UIAccount TaxDeducationsPayableAccount
        {
            get
            {
                return FindDefaultAccount(DefaultAccountSettingType.TaxDeducationsPayableAccount);
            }
            set
            {
                SetDefaultAccount(DefaultAccountSettingType.TaxDeducationsPayableAccount, value);
            }
        }

        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            // Returns null when there is no mapping or it has no MappedKey. Otherwise the key is
            // read as a setting type value, as in the attributes on the properties above.
            if (mapping == null) { return null; }

            if (!mapping.MappedKey.HasValue) { return null; }

            return BusinessObject.GetObjectByIdentity(mapping.MappedKey.Value);
        }

        private UIAccount FindDefaultAccount(DefaultAccountSettingType settingType)
        {
            // Each call looks the item up again. Any caching happens inside
            // UIDefaultAccount.Account.
            var defaultAccount = BusinessObject.GetObjectByIdentity((int)settingType);
            if (defaultAccount == null) { return null; }
            return defaultAccount.Account;
        }

        private void SetDefaultAccount(DefaultAccountSettingType settingType, UIAccount account)
        {
            var defaultAccount = BusinessObject.GetObjectByIdentity((int)settingType);
            // A missing setting type makes the assignment do nothing; no setting is created.
            if (defaultAccount == null) { return; }
            defaultAccount.Account = account;
        }
    }
}
