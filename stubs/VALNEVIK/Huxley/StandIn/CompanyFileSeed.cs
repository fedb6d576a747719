// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Security.Licensing;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What a new company file holds: the company record (named after the file), an
    /// Administrator with an empty password, a small chart of accounts, tax codes, default
    /// accounts, preferences, settings and accounting properties, and an unactivated licence.
    /// </summary>
    public static class CompanyFileSeed
    {
        public static void Seed(CompanyFileData data, Version version)
        {
            var profile = Record.Create<IProductProfile>(new Dictionary<string, object>
            {
                { nameof(IProductProfile.ComplianceRegion), ComplianceRegion.AU },
                { nameof(IProductProfile.ProductCode), ProductCode.None },
                { nameof(IProductProfile.Level), ProductLevel.None },
            });
            data.ProductProfile = profile;
            data.Licence = Record.Create<ICompanyFileLicence>(new Dictionary<string, object>
            {
                { nameof(ICompanyFileLicence.SerialNumber), string.Empty },
                { nameof(ICompanyFileLicence.MaxConcurrentUsers), 1 },
                { nameof(ICompanyFileLicence.ProductVersion), version },
                { nameof(ICompanyFileLicence.DataFileGuid), null },
                { nameof(ICompanyFileLicence.ProductProfile), profile },
                { nameof(ICompanyFileLicence.ReadOnlyStatus), ReadOnlyStatus.None },
                { nameof(ICompanyFileLicence.IsActivated), false },
                { nameof(ICompanyFileLicence.ConfirmationCode), string.Empty },
            });

            Add<ICompany>(data, SetType.Company, new Dictionary<string, object>
            {
                { nameof(ICompany.CompanyName), Path.GetFileNameWithoutExtension(data.Path) },
            });

            AddUser(data, new Dictionary<string, object>
            {
                { nameof(IUser.UserName), "Administrator" },
                { "IsAdministrator", true },
            }, string.Empty);

            // The system roles every company file has.
            Add<IRole>(data, SetType.Role, new Dictionary<string, object>
            {
                { nameof(IRole.Name), "Administrator" },
                { nameof(IRole.Description), "Full access to the company file" },
                { nameof(IRole.IsSystem), true },
                { nameof(IRole.SystemRoleId), (SystemRoleId?)SystemRoleId.SystemAdministrator },
            });
            Add<IRole>(data, SetType.Role, new Dictionary<string, object>
            {
                { nameof(IRole.Name), "Advisor" },
                { nameof(IRole.Description), "The company's accountant or bookkeeper" },
                { nameof(IRole.IsSystem), true },
                { nameof(IRole.SystemRoleId), (SystemRoleId?)SystemRoleId.Advisor },
            });

            // Chart of accounts: headers, then the accounts the defaults and tax codes point at.
            var assets = Account(data, "1-0000", "Assets", null, true);
            var cheque = Account(data, "1-1110", "Cheque Account", assets, false);
            var undepositedFunds = Account(data, "1-1210", "Undeposited Funds", assets, false);
            var tradeDebtors = Account(data, "1-1310", "Trade Debtors", assets, false);
            var gstPaid = Account(data, "1-1330", "GST Paid", assets, false);
            var depositsPaid = Account(data, "1-1600", "Deposits Paid", assets, false);
            var liabilities = Account(data, "2-0000", "Liabilities", null, true);
            var tradeCreditors = Account(data, "2-1510", "Trade Creditors", liabilities, false);
            var gstCollected = Account(data, "2-1310", "GST Collected", liabilities, false);
            var customerDeposits = Account(data, "2-1400", "Customer Deposits", liabilities, false);
            var itemReceipts = Account(data, "2-1520", "Item Receipts", liabilities, false);
            var equity = Account(data, "3-0000", "Equity", null, true);
            Account(data, "3-8000", "Retained Earnings", equity, false);
            Account(data, "3-9000", "Current Year Earnings", equity, false);
            var income = Account(data, "4-0000", "Income", null, true);
            var sales = Account(data, "4-1000", "Sales", income, false);
            var freightCollected = Account(data, "4-2000", "Freight Collected", income, false);
            var costOfSales = Account(data, "5-0000", "Cost Of Sales", null, true);
            var purchases = Account(data, "5-1000", "Purchases", costOfSales, false);
            var freightPaid = Account(data, "5-2000", "Freight Paid", costOfSales, false);
            var expenses = Account(data, "6-0000", "Expenses", null, true);
            // Stock on hand and the cost of counting it up or down.
            Account(data, "1-1400", "Inventory", assets, false);
            Account(data, "5-3000", "Inventory Adjustments", costOfSales, false);
            // What pays cost and what they withhold until it is paid on.
            var wages = Account(data, "6-1000", "Wages & Salaries", expenses, false);
            var employerExpenses = Account(data, "6-1100", "Employer Expenses", expenses, false);
            var payrollLiabilities = Account(data, "2-1420", "Payroll Liabilities", liabilities, false);
            // Payments grouped with electronic payments wait here until a bank file sends them.
            var electronicClearing = Account(data, "1-1180", "Electronic Clearing Account", assets, false);
            // What foreign payments and refunds gain or lose on the exchange rate.
            var currencyGainsLosses = Account(data, "6-1200", "Currency Gains/Losses", expenses, false);

            // The accounts it links as bank accounts are of the Bank group; trade debtors, trade creditors and payroll liabilities of theirs.
            foreach (var (id, subType) in new[] { (cheque, SubAccountType.Bank), (undepositedFunds, SubAccountType.Bank), (electronicClearing, SubAccountType.Bank),
                (tradeDebtors, SubAccountType.AccountsReceivable), (tradeCreditors, SubAccountType.AccountsPayable), (payrollLiabilities, SubAccountType.PayrollTaxPayable) })
            {
                var account = data.Get<IAccount>(SetType.AccountSet, id);
                account.SubType = subType;
                data.Save(SetType.AccountSet, account);
            }
            AccountsSeed.Seed(data);
            var gst = TaxCode(data, "GST", "Goods & Services Tax", TaxCodeType.Gst, 10, gstCollected, gstPaid);
            TaxCode(data, "FRE", "GST Free", TaxCodeType.GstFree, 0, gstCollected, gstPaid);
            TaxCode(data, "ITS", "Input Taxed Sales", TaxCodeType.InputTaxed, 0, gstCollected, gstPaid);

            // Six selling price levels, and the primary location stock is kept at.
            foreach (var index in new[] { 1, 2, 3, 4, 5, 6 })
            {
                Add<IPriceLevel>(data, SetType.PriceLevelItem, new Dictionary<string, object>
                {
                    { nameof(IPriceLevel.Name), "Level " + (char)('A' + index - 1) },
                    { nameof(IPriceLevel.Index), index },
                    { nameof(IPriceLevel.IsSystem), true },
                });
            }
            Add<ILocation>(data, SetType.Location, new Dictionary<string, object>
            {
                { nameof(ILocation.Identifier), "PRIMARY" },
                { nameof(ILocation.Name), "Primary Location" },
                { nameof(ILocation.IsPrimary), true },
                { nameof(ILocation.IsVisible), true },
                { nameof(ILocation.CanSell), true },
            });

            DefaultAccount(data, DefaultAccountSettingType.D_THD_CUSTOMER_FREIGHT, freightCollected);
            DefaultAccount(data, DefaultAccountSettingType.IncomeAccountFreight, freightCollected);
            DefaultAccount(data, DefaultAccountSettingType.PurchaseFreight, freightPaid);
            DefaultAccount(data, DefaultAccountSettingType.PurchaseFreightDefaultAccount, freightPaid);
            // What customers owe is kept in the trade debtors account.
            DefaultAccount(data, DefaultAccountSettingType.TradeDebitors, tradeDebtors);
            DefaultAccount(data, DefaultAccountSettingType.TradeCreditors, tradeCreditors);
            DefaultAccount(data, DefaultAccountSettingType.DepositsTakenOnPurchaseOrders, depositsPaid);
            DefaultAccount(data, DefaultAccountSettingType.LiabilityAccountCustomerDeposits, customerDeposits);
            DefaultAccount(data, DefaultAccountSettingType.LiabilityAccountItemReceipts, itemReceipts);
            // Receipts not yet banked wait in undeposited funds.
            DefaultAccount(data, DefaultAccountSettingType.BankAccountUndepositedFunds, undepositedFunds);
            DefaultAccount(data, DefaultAccountSettingType.Electronic, electronicClearing);
            // Pays take these when their category or card names no account, and are paid from the Cheque Account,
            // or the electronic clearing account when paid electronically.
            DefaultAccount(data, DefaultAccountSettingType.WagesExpenseAccount, wages);
            DefaultAccount(data, DefaultAccountSettingType.EmploymentExpenseAccount, employerExpenses);
            DefaultAccount(data, DefaultAccountSettingType.TaxDeducationsPayableAccount, payrollLiabilities);
            DefaultAccount(data, DefaultAccountSettingType.CashStatementAccount, cheque);
            DefaultAccount(data, DefaultAccountSettingType.ChequeOutstandingAccount, cheque);
            DefaultAccount(data, DefaultAccountSettingType.PayrollPaymentAccount, electronicClearing);
            DefaultAccount(data, DefaultAccountSettingType.CurrencyGainsLosses, currencyGainsLosses);
            DefaultAccount(data, DefaultAccountSettingType.CurrencyGainsLossesAccount, currencyGainsLosses);
            // Pay Bills posts a bill's lines to trade creditors and an order's to the deposits
            // paid on it; a quote's freight line to the freight expense account.
            DefaultAccount(data, DefaultAccountSettingType.PurchaseDepositPartPayment, tradeCreditors);
            DefaultAccount(data, DefaultAccountSettingType.CollectionAmount, depositsPaid);
            DefaultAccount(data, DefaultAccountSettingType.PurchasesFreightExpenseAccount, freightPaid);

            var emailProfile = Add<ICompanySendEmailProfile>(data, SetType.CompanySendEmailProfile, new Dictionary<string, object>
            {
                { nameof(ICompanySendEmailProfile.FromName), Path.GetFileNameWithoutExtension(data.Path) },
            });

            Add<ICompanyPreferences>(data, SetType.CompanyPreference, new Dictionary<string, object>
            {
                { nameof(IIntCompanyPreferences.DefaultCustomerTaxStatusTaxCodeId), gst },
                { nameof(IIntCompanyPreferences.DefaultSupplierTaxStatusTaxCodeId), gst },
                { nameof(IIntCompanyPreferences.DefaultCustomerFreightTaxCodeId), gst },
                { nameof(IIntCompanyPreferences.DefaultSupplierFreightTaxCodeId), gst },
                { "DefaultSendEmailProfileId", emailProfile },
            }, typeof(IIntCompanyPreferences));

            Add<ICompanySettings>(data, SetType.CompanySettings, new Dictionary<string, object>
            {
                { nameof(IIntCompanySettings.DefaultCustomerAccountRecordId), sales },
                { nameof(IIntCompanySettings.DefaultSupplierAccountRecordId), purchases },
                { nameof(IIntCompanySettings.IsMondayBusinessDay), true },
                { nameof(IIntCompanySettings.IsTuesdayBusinessDay), true },
                { nameof(IIntCompanySettings.IsWednesdayBusinessDay), true },
                { nameof(IIntCompanySettings.IsThursdayBusinessDay), true },
                { nameof(IIntCompanySettings.IsFridayBusinessDay), true },
                { nameof(IIntCompanySettings.CashReceiptPrefix), string.Empty },
                { nameof(IIntCompanySettings.GeneralAccountingPrefix), "GJ" },
                { nameof(IIntCompanySettings.InventoryPrefix), "IJ" },
                { nameof(IIntCompanySettings.LocalCurrencyFormat), Record.Create<ICurrencyFormat>(new Dictionary<string, object>
                    {
                        { nameof(ICurrencyFormat.CurrencyCode), "AUD" },
                    }) },
            }, typeof(IIntCompanySettings));

            // The financial year runs July to June; the file starts in the current one.
            var today = DateTime.Today;
            var fiscalYear = today.Month > 6 ? today.Year + 1 : today.Year;
            Add<IAccountingProperties>(data, SetType.AccountingProperties, new Dictionary<string, object>
            {
                { nameof(IAccountingProperties.CurrentFiscalYear), fiscalYear },
                { nameof(IAccountingProperties.LastFiscalMonth), 6 },
                { nameof(IAccountingProperties.NumberPeriods), 12 },
                { nameof(IAccountingProperties.ConvertDate), new DateTime(fiscalYear - 1, 7, 1) },
            });
            PayrollSeed.Seed(data);

            CardSeed.Seed(data);
        }

        private static int Account(CompanyFileData data, string identifier, string name, int? parentId, bool isHeader)
        {
            var values = new Dictionary<string, object>
            {
                { nameof(IAccount.Identifier), identifier },
                { nameof(IAccount.AccountName), name },
                { nameof(IAccount.ParentAccountId), parentId },
                { nameof(IAccount.IsHeader), isHeader },
                { nameof(IAccount.IsPostable), !isHeader },
                { nameof(IAccount.IsVisible), true },
                { nameof(IAccount.Level), parentId.HasValue ? 2 : 1 },
                // Assets and expenses carry debit balances; liabilities, equity, income and other income credit.
                { nameof(IAccount.IsCredit), identifier[0] == '2' || identifier[0] == '3' || identifier[0] == '4' || identifier[0] == '8' },
                // An account's type, a header's too, is the one its number starts with.
                { nameof(IAccount.AccountType), (AccountType)(identifier[0] - '0') },
            };
            return Add<IAccount>(data, SetType.AccountSet, values);
        }

        private static int TaxCode(CompanyFileData data, string code, string description, TaxCodeType type, double rate, int collectedAccountId, int paidAccountId)
        {
            return Add<ITaxCode>(data, SetType.TaxCodeSet, new Dictionary<string, object>
            {
                { nameof(ITaxCode.Code), code },
                { nameof(ITaxCode.Description), description },
                { nameof(ITaxCode.CodeType), type },
                { nameof(ITaxCode.Rate), rate },
                { nameof(ITaxCode.CollectedAccountId), collectedAccountId },
                { nameof(ITaxCode.PaidAccountId), paidAccountId },
                { nameof(ITaxCode.IsSystem), true },
            });
        }

        private static void DefaultAccount(CompanyFileData data, DefaultAccountSettingType settingType, int accountId)
        {
            Add<IDefaultAccountSetting>(data, SetType.DefaultAccount, new Dictionary<string, object>
            {
                { "SettingType", settingType },
                { "AccountId", (int?)accountId },
            });
        }

        /// <summary>
        /// An active user from today with the values and password, and the preferences a new
        /// user starts with.
        /// </summary>
        public static int AddUser(CompanyFileData data, IDictionary<string, object> values, string password)
        {
            values[nameof(IUser.IsActive)] = true;
            values["UserSince"] = DateTime.Today;
            var user = Add<IUser>(data, SetType.User, values);
            data.SetPassword(user, password);
            Add<IUserPreferences>(data, SetType.UserPreferences, new Dictionary<string, object>
            {
                { nameof(IUserPreferences.UserRecordId), user },
                { nameof(IUserPreferences.UseEasyFill), true },
                { nameof(IUserPreferences.ShowFieldHelp), true },
            });
            return user;
        }

        private static int Add<T>(CompanyFileData data, SetType setType, IDictionary<string, object> values, params Type[] alsoImplements) where T : class
        {
            return data.Save(setType, Record.Create<T>(values, alsoImplements));
        }
    }
}
