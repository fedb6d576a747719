/*
 * End-to-end xUnit tests of the accounts screens. Each test signs in to a company file under its
 * own name through Start.SignIn, opens a context for a view type with GetNewContext, wraps the
 * context's business objects in UI facades, and saves through the container events the screen
 * uses. Facade binds a facade to its context and optional validator before any property is read.
 * Save fills the emptied container with the test's object and turns any validation message into a
 * refused save, which shows up as HuxleyUIException. Results are then read back through fresh
 * contexts, such as the account list, the balances view or a list screen, so each check passes
 * through a load rather than through the edited object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Budgets;
using VALNEVIK.Huxley.UI.Model.Facades.Category;
using VALNEVIK.Huxley.UI.Model.Facades.Currency;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;
using VALNEVIK.Huxley.UI.Model.Facades.FindTransactions;
using VALNEVIK.Huxley.UI.Utilities;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    public class AccountsTests
    {
        /// <summary>
        /// Saves the container the way the screen does: the view fills the emptied container and
        /// refuses to go on when validation reports a finding.
        /// </summary>
        internal static void Save<T>(IUIContainerProcessContext<T> context, Action<T> fill) where T : class, API.Core.IObjectContainer
        {
            // The handler receives the container the context has emptied, and casting it to T and
            // handing it to fill is how the test's edited business object reaches what is
            // processed. Each call adds its handlers to the context again, so where this Save runs
            // twice on one context the earlier fill runs as well; both fills then assign the same
            // object.
            context.SetContainerContents += args => fill((T)args.Container);
            // Setting Proceed to false makes any validation message stop the save, so a finding
            // surfaces as the HuxleyUIException that the refusing cases assert.
            context.ProcessValidationMessages += args => args.Proceed = false;
            context.ProcessContainerObject();
        }

        /// <summary>
        /// Binds a facade to its screen context and validator and returns it, so a facade can be
        /// built inline. Callers pass null where no service is to validate the facade.
        /// </summary>
        internal static T Facade<T>(IUIContext context, T facade, IValidator validator) where T : UIObject
        {
            facade.SetContext(context);
            facade.SetValidator(validator);
            return facade;
        }

        /// <summary>
        /// Sets up a new account with an opening balance through the account screen.
        /// </summary>
        internal static int NewAccount(IUICompanyFile companyFile, AccountType type, string number, string name, decimal openingBalance)
        {
            // The context is disposed at the end of this block, after the save, and the new id is
            // read afterwards from a fresh account list.
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                // The as cast gives null when the account service is not an IValidator, and Facade
                // then sets that null.
                var account = Facade(context, new UIAccount(context.GetNewContainerObject().Account), context.CreateService<IAccountService>() as IValidator);
                account.BusinessObject.AccountType = type;
                account.AccountNumber = number;
                account.AccountName = name;
                account.OpeningBalance = openingBalance;
                // A refused save throws here, so the caller gets HuxleyUIException and no id. The
                // duplicate-number case relies on this.
                Save<IAccountContainer>(context, c => ((AccountContainer)c).Account = account.BusinessObject);
            }
            // Single finds the saved account by name, so it throws when no account or more than
            // one account has that name; names passed here must be unique in the file.
            return Accounts(companyFile).Single(a => a.AccountName == name).Id;
        }

        internal static IList<IAccount> Accounts(IUICompanyFile companyFile)
        {
            // The list is read while the context is open and is returned as it is; the context is
            // disposed on return.
            using (var context = (AccountListContext)companyFile.GetNewContext(UIViewType.AccountList))
            {
                return context.GetContainerObject().Accounts;
            }
        }

        [Fact]
        public void SetsUpAnAccountWithAnOpeningBalanceRefusingAnEmptyNameAndLoadsItAgain()
        {
            var companyFile = Start.SignIn("Accounts");
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                var account = Facade(context, new UIAccount(context.GetNewContainerObject().Account), context.CreateService<IAccountService>() as IValidator);
                // With Asset as the type, the number 1500 reads below as identifier 1-1500, with
                // the type's digit in front.
                account.BusinessObject.AccountType = AccountType.Asset;
                account.AccountNumber = "1500";
                // The name is left empty on purpose, so the checks below see a Required finding
                // before a valid name is given.
                account.AccountName = "";
                account.OpeningBalance = 2500m;

                Assert.Equal("1-1500", account.Identifier);
                // The name's finding reaches each screen property mapped to it.
                var results = account.ValidationResults().ToList();
                Assert.Equal(new[] { "AccountName", "PaddedAccountName" }, results.Select(r => r.PropertyName));
                Assert.All(results, r => Assert.Equal((int)RuleCode.Required, r.PrimaryCode));
                // With the finding present, Save is refused and throws. The same context is then
                // used again for the save that stores.
                Assert.Throws<HuxleyUIException>(() => Save<IAccountContainer>(context, c => ((AccountContainer)c).Account = account.BusinessObject));

                account.AccountName = "Term Deposit";
                Assert.Empty(account.ValidationResults());
                Save<IAccountContainer>(context, c => ((AccountContainer)c).Account = account.BusinessObject);
            }

            // The saved account is found by identifier in a fresh list, and Single also shows that
            // the refused attempt left no second 1-1500.
            var saved = Accounts(companyFile).Single(a => a.Identifier == "1-1500");
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                var container = context.GetContainerObject(saved.Id);
                var account = Facade(context, new UIAccount(container.Account), null);
                Assert.Equal("Term Deposit", account.AccountName);
                Assert.Equal(2500m, account.OpeningBalance);
                // With no transactions yet, the loaded account's current balance equals its
                // opening balance of 2500.
                Assert.Equal(2500m, container.AccountBalance.CurrentBalance.Value);
                // The default tax code is the cached one flagged as the system's.
                companyFile.RefreshCache(new[] { SetType.TaxCodeSet });
                Assert.Equal("GST", context.GetDefaultTaxCode().Code);
            }
            // The account list holds no balances: each account's balance comes from the balance service.
            using (var context = (AccountListContext)companyFile.GetNewContext(UIViewType.AccountList))
            {
                var listed = Facade(context, new UIAccount(context.GetContainerObject().Accounts.Single(a => a.Id == saved.Id)), null);
                Assert.Equal(2500m, listed.CurrentBalance.Value);
            }

            // The Expenses header renumbered keeps its type: it is stored as 6-0100, among the expenses.
            var expensesId = Accounts(companyFile).Single(a => a.Identifier == "6-0000").Id;
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                var header = Facade(context, new UIAccount(context.GetContainerObject(expensesId).Account), null);
                // Only the number changes and the 6 in front stays, so 0100 reads as 6-0100.
                header.AccountNumber = "0100";
                Assert.Equal("6-0100", header.Identifier);
                Save<IAccountContainer>(context, c => ((AccountContainer)c).Account = header.BusinessObject);
            }
            using (var context = (AccountListContext)companyFile.GetNewContext(UIViewType.AccountList))
            {
                var listed = Facade(context, new UIAccount(context.GetContainerObject().Accounts.Single(a => a.Id == expensesId)), null);
                // The tuple compares four values at once: the identifier, the type, the grouping
                // text for Expense in this product profile, and the profit and loss flag.
                Assert.Equal(("6-0100", AccountType.Expense, AccountType.Expense.GetLocalisedText(context.ProductProfile), true), (listed.Identifier, listed.AccountType, listed.GroupedAccountTypeText, listed.IsProfitAndLossAccount));
            }

            // A new file's linked accounts are bank, receivable, payable and payroll tax accounts; any other, a new one too, is none of these.
            using (var context = (AccountListContext)companyFile.GetNewContext(UIViewType.AccountList))
            {
                // ToDictionary keys the accounts by identifier and would throw on a repeated one,
                // so this also checks that the file's identifiers are unique.
                var groups = context.GetContainerObject().Accounts.ToDictionary(a => a.Identifier, a => Facade(context, new UIAccount(a), null).GroupedAccountTypeText);
                Assert.Equal(new[] { "Bank", "Bank", "Bank", "Accounts Receivable", "Accounts Payable", "Payroll Tax Payable", "Other", "Other" },
                    new[] { "1-1110", "1-1210", "1-1180", "1-1310", "2-1510", "2-1420", "4-1000", "1-1500" }.Select(i => groups[i]));
            }
            // The lookups come from the cache, so the account cache is refreshed before they are
            // read.
            companyFile.RefreshCache(new[] { SetType.Account });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var lookups));
            // Only the three bank accounts pass IsBankingAccount, since the term deposit has no
            // bank subtype yet. Sorting makes the check independent of lookup order.
            Assert.Equal(new[] { "1-1110", "1-1180", "1-1210" }, lookups.Select(l => new UIAccountLookup(l)).Where(l => l.IsBankingAccount).Select(l => l.DisplayAccountText).OrderBy(i => i));

            // The new account made a bank account keeps its number.
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                var account = Facade(context, new UIAccount(context.GetContainerObject(saved.Id).Account), null);
                // The subtype is the only edit; after the save the check is that the identifier
                // 1-1500 is unchanged.
                account.SubType = SubAccountType.Bank;
                Save<IAccountContainer>(context, c => ((AccountContainer)c).Account = account.BusinessObject);
            }
            var termDeposit = Accounts(companyFile).Single(a => a.Id == saved.Id);
            Assert.Equal(("1-1500", SubAccountType.Bank), (termDeposit.Identifier, termDeposit.SubType));
        }

        [Fact]
        public void RecordsABalancedJournalEntryAndFindsItInTheTransactionJournalAndFindTransactions()
        {
            var companyFile = Start.SignIn("Journal");
            var cheque = Accounts(companyFile).Single(a => a.Identifier == "1-1110");
            // The new equity account numbered 1000 is the credit side. It opens at zero, so its
            // balance later comes only from the entry.
            var capital = NewAccount(companyFile, AccountType.Equity, "1000", "Owner's Capital", 0m);
            int journalId;
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                var journal = Facade(context, new UIGeneralAccountingEvent(context.GetNewContainerObject().GeneralAccountingEvent), context.CreateService<IGeneralAccountingService>() as IValidator);
                // GJ000001 is the number given while no journal has been recorded in this file.
                Assert.Equal("GJ000001", journal.EventId);
                journal.Memo = "Capital introduced";
                // A journal needs two lines: the screen is told so on its lines.
                var refused = JobsTests.Save(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject).Single();
                // An entry with no lines gives exactly one finding, and Single would throw if
                // there were more.
                Assert.Equal(((int)RuleCode.TooFewLines, "Lines"), (refused.PrimaryCode, refused.PropertyName));
                var debit = journal.Lines.AddNew();
                debit.Account = Facade(context, new UIAccount(cheque), null);
                debit.Debit = 1000m;
                var credit = journal.Lines.AddNew();
                credit.Account = Facade(context, new UIAccount(Accounts(companyFile).Single(a => a.Id == capital)), null);
                // A credit of 900 against a debit of 1000 leaves the entry 100 out of balance.
                credit.Credit = 900m;

                // Debits must equal credits: the screen shows the difference and the save is refused.
                Assert.Equal(100m, journal.OutOfBalance);
                Assert.Contains(journal.ValidationResults(), r => r.PrimaryCode == (int)RuleCode.OutOfBalance);
                Assert.Throws<HuxleyUIException>(() => Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject));

                // Raising the credit to 1000 clears the difference, and the save then goes
                // through.
                credit.Credit = 1000m;
                Assert.Equal(0m, journal.OutOfBalance);
                Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject);
                // UpdatedId holds the saved entry's id, and Value throws if no id was set.
                journalId = context.UpdatedId.Value;
            }

            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                // The entry is loaded by id in a new context, so the memo and the totals come from
                // what was stored.
                var journal = Facade(context, new UIGeneralAccountingEvent(context.GetContainerObject(journalId).GeneralAccountingEvent), null);
                Assert.Equal("Capital introduced", journal.Memo);
                Assert.Equal(1000m, journal.TotalDebit);
                Assert.Equal(1000m, journal.TotalCredit);
            }

            using (var context = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                // The range runs from yesterday to today and filters on the general journal and
                // the cheque account, so this entry is expected as the only row.
                var rows = context.GetTransactionsByAccount(cheque.Id, DateTime.Today.AddDays(-1), DateTime.Today, SourceJournalType.General, null, null, null, null, null, default(Period13Options)).Transactions;
                var row = new UIFindTransactionDebitCreditSummary(rows.Single());
                Assert.Equal("GJ000001", row.ID);
                Assert.Equal(1000m, row.DebitAmount);
            }

            using (var context = (FindTransactionsContext)companyFile.GetNewContext(UIViewType.FindTransactions))
            {
                var rows = context.GetContainerObject().DebitCredits.Select(r => new UIFindTransactionDebitCreditSummary(r)).ToList();
                // Find Transactions lists the entry's two lines with the debit first; each row has
                // one side set and the other null.
                Assert.Equal(new decimal?[] { 1000m, null }, rows.Select(r => r.DebitAmount));
                Assert.Equal(new decimal?[] { null, 1000m }, rows.Select(r => r.CreditAmount));
            }

            // The entry posts to the accounts' balances.
            using (var context = (BalancesAccountContext)companyFile.GetNewContext(UIViewType.BalancesAccount))
            {
                // Balances map each account id to its current balance, and the equity account's
                // credit of 1000 also reads as a positive 1000.
                var balances = context.GetBalancesAccountContainer(true).AccountBalances.ToDictionary(b => b.AccountId, b => b.CurrentBalance.Value);
                Assert.Equal(1000m, balances[cheque.Id]);
                Assert.Equal(1000m, balances[capital]);
            }
        }

        [Fact]
        public void TheJournalScreensNameTheJournalOfEachEntry()
        {
            var companyFile = Start.SignIn("Journals");
            // An inventory adjustment, a bill, a sale and a spend money entry.
            SalesTests.StockedItem(companyFile, "W-1", 14.50m, "GST", 10m, 4.80m);
            PurchasesTests.SaveBill(companyFile, CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme"), 100m);
            SalesTests.SaveInvoice(companyFile, CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders"), (100m, "GST"));
            BankingTests.Enter(companyFile, true, BankingTests.AccountId(companyFile, "Cheque Account"), "Purchases", 50m);

            using (var context = (FindTransactionsContext)companyFile.GetNewContext(UIViewType.FindTransactions))
            {
                var rows = context.GetContainerObject().DebitCredits.Select(r => new UIFindTransactionDebitCreditSummary(r));
                // Distinct and OrderBy reduce the rows to their sorted journal codes, so the check
                // holds whatever order the rows come in and however many lines each entry has.
                Assert.Equal(new[] { "CD", "IJ", "PJ", "SJ" }, rows.Select(r => r.Src).Distinct().OrderBy(s => s));
            }
            // The transaction journal's sales journal holds the sale's lines: the debtors' 110, the sales' 100 and the GST's 10.
            using (var context = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                // No account and no dates are given, only the sales journal, so the rows are the
                // sale's lines alone.
                var rows = context.GetTransactionsByAccount(null, null, null, SourceJournalType.SaleJournal, null, null, null, null, null, default(Period13Options)).Transactions.Select(r => new UIFindTransactionDebitCreditSummary(r)).ToList();
                // Each row has one side set, and ?? takes whichever side that is, giving the
                // amounts in row order.
                Assert.Equal(new decimal?[] { 110m, 100m, 10m }, rows.Select(r => r.DebitAmount ?? r.CreditAmount));
                Assert.All(rows, r => Assert.Equal("SJ", r.Src));
            }
        }

        [Fact]
        public void ListsTheTaxCodesAndAddsOneRefusingAnEmptyCodeAndARateOverAHundred()
        {
            var companyFile = Start.SignIn("TaxCodes");
            int id, gstId;
            using (var context = (TaxCodeContext)companyFile.GetNewContext(UIViewType.TaxCode))
            {
                var taxCode = Facade(context, new UITaxCode(context.GetNewContainerObject().TaxCode), null);
                // A blank code and a rate of 150 are set together before the one save, so the
                // refusal asserted covers both.
                taxCode.Code = " ";
                taxCode.Rate = 150;
                Assert.Throws<HuxleyUIException>(() => Save<ITaxCodeContainer>(context, c => ((TaxCodeContainer)c).TaxCode = taxCode.BusinessObject));

                // The spaces around WET do not reach the list, which shows the code as WET.
                taxCode.Code = " WET ";
                taxCode.Description = "Wine Equalisation Tax";
                taxCode.Rate = 29;
                Save<ITaxCodeContainer>(context, c => ((TaxCodeContainer)c).TaxCode = taxCode.BusinessObject);
            }

            using (var context = (TaxCodeListContext)companyFile.GetNewContext(UIViewType.TaxCodeList))
            {
                var codes = context.GetContainerObject().TaxCodes.Select(c => new UITaxCodeSummary(c)).ToList();
                // The new code follows the three codes the file starts with, in the order the list
                // returns them.
                Assert.Equal(new[] { "FRE", "GST", "ITS", "WET" }, codes.Select(c => c.Code));
                // The ids are taken from the list so that the later loads can fetch each code by
                // id.
                id = codes.Single(c => c.Code == "WET").Id;
                gstId = codes.Single(c => c.Code == "GST").Id;
            }

            using (var context = (TaxCodeContext)companyFile.GetNewContext(UIViewType.TaxCode))
            {
                var taxCode = Facade(context, new UITaxCode(context.GetContainerObject(id).TaxCode), null);
                Assert.Equal("Wine Equalisation Tax", taxCode.Description);
                Assert.Equal(29, taxCode.Rate);
            }

            // Editing the GST code keeps the accounts its tax is collected and paid to.
            using (var context = (TaxCodeContext)companyFile.GetNewContext(UIViewType.TaxCode))
            {
                var gst = Facade(context, new UITaxCode(context.GetContainerObject(gstId).TaxCode), null);
                gst.Description = "GST";
                Assert.Empty(gst.ValidationResults());
                Save<ITaxCodeContainer>(context, c => ((TaxCodeContainer)c).TaxCode = gst.BusinessObject);
            }
            using (var context = (TaxCodeContext)companyFile.GetNewContext(UIViewType.TaxCode))
            {
                // The code is read straight from the container in a new context, without a facade,
                // so the ids compared are the stored ones.
                var gst = context.GetContainerObject(gstId).TaxCode;
                // The expected ids are found by account name, so the check does not depend on
                // account numbers.
                Assert.Equal(BankingTests.AccountId(companyFile, "GST Collected"), gst.CollectedAccountId);
                Assert.Equal(BankingTests.AccountId(companyFile, "GST Paid"), gst.PaidAccountId);
            }
        }

        [Fact]
        public void AConsolidatedTaxCodeTaxesALineAtEachChildsRateAndPostsEachPartToItsChildsAccount()
        {
            var companyFile = Start.SignIn("ConsolidatedTax");
            // WET Paid is a new asset account opened at zero, so its balance later is only the WET
            // posted to it.
            var wetPaid = NewAccount(companyFile, AccountType.Asset, "1340", "WET Paid", 0m);
            using (var context = (TaxCodeContext)companyFile.GetNewContext(UIViewType.TaxCode))
            {
                var wet = Facade(context, new UITaxCode(context.GetNewContainerObject().TaxCode), null);
                wet.Code = "WET";
                // WET gets the GST type, a 29 % rate and the new paid account as its own settings.
                wet.CodeType = TaxCodeType.Gst;
                wet.Rate = 29;
                wet.PaidAccountId = wetPaid;
                Save<ITaxCodeContainer>(context, c => ((TaxCodeContainer)c).TaxCode = wet.BusinessObject);
            }
            // The cache is refreshed after WET is saved, because the children below are taken from
            // this cached map by code.
            companyFile.RefreshCache(new[] { SetType.TaxCodeSet });
            var codes = companyFile.GetCachedItemMap<ITaxCode>().Values;
            using (var context = (TaxCodeContext)companyFile.GetNewContext(UIViewType.TaxCode))
            {
                var consolidated = Facade(context, new UITaxCode(context.GetNewContainerObject().TaxCode), null);
                consolidated.Code = "GW";
                consolidated.CodeType = TaxCodeType.Consolidated;
                // A consolidated code with no codes in it is refused on its codes.
                var successes = 0;
                // Counts successful processes, so the refusal can be checked as having none.
                context.ProcessContainerSuccess += args => successes++;
                var refused = JobsTests.Save(context, c => ((TaxCodeContainer)c).TaxCode = consolidated.BusinessObject).Single();
                // The finding is reported against the UITaxCode facade's Children property, with
                // the Required code.
                Assert.Equal((nameof(UITaxCode), "Children", (int)RuleCode.Required), (refused.UIObject.GetType().Name, refused.PropertyName, refused.PrimaryCode));
                Assert.Equal(0, successes);
                // A new list context shows no GW, so the refused save stored nothing.
                Assert.DoesNotContain(((TaxCodeListContext)companyFile.GetNewContext(UIViewType.TaxCodeList)).GetContainerObject().TaxCodes, t => t.Code == "GW");
                foreach (var child in new[] { "GST", "WET" })
                {
                    // Each child is wrapped from the cached codes read after the refresh, GST
                    // first and then WET.
                    consolidated.Children.AddNew().TaxCode = new UITaxCode(codes.Single(t => t.Code == child));
                }
                Save<ITaxCodeContainer>(context, c => ((TaxCodeContainer)c).TaxCode = consolidated.BusinessObject);
            }
            // The list shows GW at its codes' rates together: 10 + 29.
            using (var context = (TaxCodeListContext)companyFile.GetNewContext(UIViewType.TaxCodeList))
            {
                // Rate is a double on the summary, hence 39d.
                Assert.Equal(39d, new UITaxCodeSummary(context.GetContainerObject().TaxCodes.Single(c => c.Code == "GW")).Rate);
            }

            // 139 paid tax-inclusive under GW: the basis is 139 * 100 / (100 + 10 + 29) = 100, with
            // 10 of GST to GST Paid and 29 of WET to WET Paid.
            BankingTests.Enter(companyFile, true, BankingTests.AccountId(companyFile, "Cheque Account"), "Purchases", 139m, inclusiveTaxCode: "GW");
            var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            // Id 1 is the id the spend money entry recorded just above is expected to have.
            // SetContext gives the facade its context before its tax total is read.
            var saved = new UICashPaymentEvent(spend.GetContainerObjectById(1).CashPaymentEvent);
            saved.SetContext(spend);
            Assert.Equal((139m, 39m), (saved.Amount.Value, saved.TaxTotal));
            // The balances come back in argument order: GST Paid, WET Paid, Purchases.
            Assert.Equal(new[] { 10m, 29m, 100m }, Balances(companyFile, BankingTests.AccountId(companyFile, "GST Paid"), wetPaid, BankingTests.AccountId(companyFile, "Purchases")));

            // A bill of 100.00 USD under GW at 0.62 is taxed at 39 % in USD too: 39.00 USD, and
            // 62.90 here (16.13 GST and 46.77 WET on 161.29); 139.00 USD entered tax inclusive is
            // split so as well, 224.19 in all.
            var purchase = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = PurchasesTests.NewBill(companyFile, purchase, CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies"));
            bill.ForeignCurrencyId = SalesTests.CurrencyId(companyFile, "USD");
            bill.CurrencyExchangeRate = 0.62m;
            bill.Lines.AddNew();
            var line = (UIPurchaseEventLine)bill.Lines.Last();
            line.Account = SalesTests.Account(companyFile, purchase, "Purchases");
            line.TaxCode = SalesTests.TaxCode(companyFile, purchase, "GW");
            line.AmountForeign = 100.00m;
            Assert.Equal((39.00m, 62.90m), (bill.TaxTotalForeign, bill.TaxTotal));
            // Entered tax inclusive, 139.00 USD holds 100.00 USD of basis at 39 %, so the tax
            // stays 39.00 USD and the total is 139.00 / 0.62 = 224.19.
            bill.IsTaxInclusive = true;
            line.AmountForeign = 139.00m;
            Assert.Equal((39.00m, 62.90m, 224.19m), (bill.TaxTotalForeign, bill.TaxTotal, bill.Amount.Value));
            // The bill is saved and loaded again, so the amounts compared come from storage;
            // AmountForeign is the 139.00 USD entered.
            var stored = PurchasesTests.Loaded(companyFile, PurchasesTests.Save(purchase, bill));
            Assert.Equal((39.00m, 62.90m, 224.19m, 139.00m), (stored.TaxTotalForeign, stored.TaxTotal, stored.Amount.Value, stored.AmountForeign));
            // Each account adds the bill to the spend money entry: 10 + 16.13 = 26.13 of GST, 29 +
            // 46.77 = 75.77 of WET, and 100 + 161.29 = 261.29 of purchases.
            Assert.Equal(new[] { 26.13m, 75.77m, 261.29m }, Balances(companyFile, BankingTests.AccountId(companyFile, "GST Paid"), wetPaid, BankingTests.AccountId(companyFile, "Purchases")));
        }

        [Fact]
        public void AddsACategoryRefusingAnEmptyNumberAndListsIt()
        {
            var companyFile = Start.SignIn("Categories");
            using (var context = (CategoryContext)companyFile.GetNewContext(UIViewType.Category))
            {
                var category = Facade(context, new UICategory(context.GetNewContainerObject().Category), null);
                category.Name = "Northern branch";
                // An empty category number is set first, so that save is refused.
                category.CategoryNumber = "";
                Assert.Throws<HuxleyUIException>(() => Save<ICategoryContainer>(context, c => ((CategoryContainer)c).Category = category.BusinessObject));

                // The spaces around NTH do not reach the list, which shows the identifier NTH.
                category.CategoryNumber = " NTH ";
                Save<ICategoryContainer>(context, c => ((CategoryContainer)c).Category = category.BusinessObject);
            }

            using (var context = (CategoryListContext)companyFile.GetNewContext(UIViewType.CategoryList))
            {
                // Single also checks that the refused save added no category.
                var category = new UICategorySummary(context.GetContainerObject().Categories.Single());
                Assert.Equal("NTH", category.Identifier);
                Assert.Equal("Northern branch", category.Name);
                using (var categoryContext = (CategoryContext)companyFile.GetNewContext(UIViewType.Category))
                {
                    // The only category's id is found and the next id is not.
                    Assert.True(categoryContext.isCategoryExists(category.Id));
                    Assert.False(categoryContext.isCategoryExists(category.Id + 1));
                }

                // With no category lookups cached, an entry finds its category by id through the lookup service.
                companyFile.ClearCache(SetType.CategoryItem);
                using (var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney))
                {
                    var payment = Facade(spend, new UICashPaymentEvent(spend.GetNewContainerObject(BankingTests.AccountId(companyFile, "Cheque Account")).CashPaymentEvent), null);
                    // The category is set by id on the business object, and the facade's Category
                    // resolves it to the saved name.
                    payment.BusinessObject.CategoryId = category.Id;
                    Assert.Equal("Northern branch", payment.Category.Name);
                }
            }
        }

        [Fact]
        public void ChangesACurrencysExchangeRateAndConvertsATransactionTotalWithIt()
        {
            var companyFile = Start.SignIn("Currencies");
            using (var context = (CurrencyListContext)companyFile.GetNewContext(UIViewType.CurrencyList))
            {
                var currencies = context.GetContainerObject().Currencies;
                // The file starts with two foreign currencies, listed in this order.
                Assert.Equal(new[] { "NZD", "USD" }, currencies.Select(c => c.Code));
                var usd = Facade(context, new UIForeignCurrency(currencies.Single(c => c.Code == "USD")), null);

                // A US dollar amount shows in its currency's format, not in the user's.
                var userCulture = Thread.CurrentThread.CurrentCulture;
                // German formatting uses different group and decimal marks, so the hint is shown
                // not to follow the thread culture. The finally block puts the user's culture back
                // even when the assertion fails, so later code on this thread is not affected.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Assert.Equal("$123,456,789.00", usd.PositiveAmountHint);
                }
                finally
                {
                    Thread.CurrentThread.CurrentCulture = userCulture;
                }

                // Tracking supplier deposits in the currency needs an asset account for them.
                usd.IsSelectedPayableDepositsToSuppliers = true;
                // Turning on deposits to suppliers without an asset account for them gives this
                // finding. Turning it off again keeps the finding out of the saves below.
                Assert.Contains(usd.ValidationResults(), r => r.PrimaryCode == (int)UIValidationCode.MissingAssetAccountWhenTakingThemForARegion);
                usd.IsSelectedPayableDepositsToSuppliers = false;

                // A rate of zero is refused on save; then 0.625 is saved with the whole currency
                // list.
                usd.ExchangeRate = 0;
                Assert.Throws<HuxleyUIException>(() => Save<ICurrencyListContainer>(context, c => ((CurrencyListContainer)c).Currencies = currencies));
                usd.ExchangeRate = 0.625m;
                Save<ICurrencyListContainer>(context, c => ((CurrencyListContainer)c).Currencies = currencies);
            }

            // With no currency lookups cached, the screen finds the currency by id through the lookup service.
            companyFile.ClearCache(SetType.CurrencyItem);
            using (var context = (CurrencyListContext)companyFile.GetNewContext(UIViewType.CurrencyList))
            {
                var usd = context.GetContainerObject().Currencies.Single(c => c.Code == "USD");
                // The saved rate is read back as the currency's manual rate.
                Assert.Equal(0.625m, usd.ManualExchangeRate);

                // A transaction of 100 and 25 US dollars is 200 local dollars at the new rate.
                var rate = new UITransactionExchangeRate(context, usd.Id, 0.625m, new[] { 100m, 25m });
                Assert.False(rate.UseCustomExchangeRate);
                Assert.Equal("125.00 USD (200.00 AUD)", rate.LabelTransactionTotal);
                rate.UseCustomExchangeRate = true;
                rate.TransactionExchangeRate = 0.5m;
                Assert.Equal("125.00 USD (250.00 AUD)", rate.LabelTransactionTotal);
            }
        }

        [Fact]
        public void SavesTheBasOptionsRefusingARateOverAHundred()
        {
            var companyFile = Start.SignIn("BAS");
            using (var context = (BASInformationContext)companyFile.GetNewContext(UIViewType.BASInformation))
            {
                var options = Facade(context, new UIBASLinkOptions(context.GetNewBASInformationContainerObject().BASLinkOptions), null);
                // A new file reports GST monthly by default.
                Assert.Equal(BASGSTReportinFreq.Monthly, options.GSTReportingFreq);
                // A rate of 120 is over a hundred, so the save is refused; 12.5 is then accepted.
                options.GSTFreeSalesRate = 120;
                Assert.Throws<HuxleyUIException>(() => Save<IBASInformationContainer>(context, c => ((BASInformationContainer)c).BASLinkOptions = options.BusinessObject));
                options.GSTFreeSalesRate = 12.5;
                options.GSTInstalmentAmount = 1800m;
                Save<IBASInformationContainer>(context, c => ((BASInformationContainer)c).BASLinkOptions = options.BusinessObject);
            }

            using (var context = (BASInformationContext)companyFile.GetNewContext(UIViewType.BASInformation))
            {
                // The next new BAS container carries the saved options, so the values read back
                // are the stored ones.
                var options = new UIBASLinkOptions(context.GetNewBASInformationContainerObject().BASLinkOptions);
                Assert.Equal(12.5, options.GSTFreeSalesRate);
                Assert.Equal(1800m, options.GSTInstalmentAmount);
            }
        }

        [Fact]
        public void LinksAnotherAccountAndGivesOpeningBalancesInTheEasySetupAccounts()
        {
            var companyFile = Start.SignIn("Linked");
            // Retained Earnings, 3-8000, is the account both linked settings are pointed at.
            var retained = Accounts(companyFile).Single(a => a.Identifier == "3-8000").Id;
            using (var context = (LinkedAccountsContext)companyFile.GetNewContext(UIViewType.LinkedAccounts))
            {
                var linked = context.GetLinkedAccountContainerObject().LinkedAccounts;
                // The freight setting is changed directly on its list item.
                linked.Single(l => l.SettingType == DefaultAccountSettingType.PurchaseFreight).AccountId = retained;
                // The currency gain/loss account is linked, and another one chosen is kept.
                var flat = new UIDefaultAccountsFlat(new UIDefaultAccountList(linked));
                flat.SetContext(context);
                Assert.Equal("Currency Gains/Losses", flat.CurrencyGainsLosses.AccountName);
                flat.CurrencyGainsLosses = SalesTests.Account(companyFile, context, "Retained Earnings");
                Save<ILinkedAccountsContainer>(context, c => ((LinkedAccountsContainer)c).LinkedAccounts = linked);
            }
            using (var context = (LinkedAccountsContext)companyFile.GetNewContext(UIViewType.LinkedAccounts))
            {
                var linked = context.GetLinkedAccountContainerObject().LinkedAccounts;
                // Both settings read back as Retained Earnings after the reload.
                Assert.Equal(new int?[] { retained, retained }, new[] { DefaultAccountSettingType.PurchaseFreight, DefaultAccountSettingType.CurrencyGainsLosses }.Select(t => linked.Single(l => l.SettingType == t).AccountId));
            }

            using (var context = (ESAAccountsContext)companyFile.GetNewContext(UIViewType.ESAAccounts))
            {
                var accounts = context.GetContainerObject().Accounts;
                var cheque = Facade(context, new UIAccount(accounts.Single(a => a.Identifier == "1-1110")), null);
                // The opening balance is set through the easy setup accounts list, and the whole
                // list is saved.
                cheque.OpeningBalance = 4200m;
                Save<IESAAccountsContainer>(context, c => ((ESAAccountsContainer)c).Accounts = accounts);
            }
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                var cheque = Accounts(companyFile).Single(a => a.Identifier == "1-1110").Id;
                // With no transactions, the cheque account's current balance is the 4200 opening
                // balance.
                Assert.Equal(4200m, context.GetContainerObject(cheque).AccountBalance.CurrentBalance.Value);
            }
        }

        [Fact]
        public void BudgetsByPeriodAddUpUnderTheirHeaderAndAgedAnalysisAgesNothingForANewCard()
        {
            var companyFile = Start.SignIn("Budgets");
            using (var context = (AccountBudgetContext)companyFile.GetNewContext(UIViewType.AccountBudget))
            {
                // July 2026 to June 2027 is twelve periods, so each non-header account has twelve
                // budget rows.
                var container = context.GetProfitAndLossContainer(2026, 7, 2027, 6);
                Assert.Equal(container.Accounts.Count(a => !a.IsHeaderAccount) * 12, container.Budgets.Count);

                // The Income header adds up the budgets of Sales and Freight Collected, period by period.
                var list = new UIAccountBudgetList();
                // Builds a facade for one account and gives it that account's budget rows, the
                // shared list and the year 2027.
                UIAccountBudget Leaf(string identifier)
                {
                    var summary = container.Accounts.Single(a => a.Identifier == identifier);
                    var budget = Facade(context, new UIAccountBudget(summary), null);
                    budget.SetBudget(container.Budgets.Where(b => b.AccountId == summary.Id).ToArray(), list, 2027);
                    return budget;
                }
                var sales = Leaf("4-1000");
                var freight = Leaf("4-2000");
                var income = Facade(context, new UIAccountBudget(container.Accounts.Single(a => a.Identifier == "4-0000")), null);
                // The header is given the two leaf facades, and its period amounts are read from
                // theirs.
                income.SetHeaderBudget(new List<UIAccountBudget> { sales, freight }, list, 2027);

                // SetPeriod and the Period2 property are two ways of setting a period. The
                // header's Period1 is 1000 + 250 = 1250, and its Period2 is 1200 + 0 = 1200.
                sales.SetPeriod(1, 1000m);
                sales.Period2 = 1200m;
                freight.Period1 = 250m;
                Assert.Equal(1250m, income.Period1);
                Assert.Equal(1200m, income.Period2);
                Assert.Equal(2200m, sales.PeriodTotal);
                // Only the two periods set on Sales are dirty, in period order.
                Assert.Equal(new[] { 1000m, 1200m }, sales.GetDirtyAccountBudgets().Select(b => b.Amount));
            }

            using (var context = (AgedTransactionsAnalysisContext)companyFile.GetNewContext(UIViewType.AgedTransactionsAnalysis))
            {
                // Card 1, taken as a customer with nothing recorded against it, has nothing to
                // age, so its total is zero.
                var aged = context.GetCardAgedTransactionsAnalysis(1, CardType.Customer, true);
                Assert.Equal(1, aged.CardId);
                Assert.Equal(0m, aged.Total);
            }
        }

        [Fact]
        public void RefusesADuplicateNumberAndAOneLineEntryPostsTaxToItsAccountAndReversesAnEntry()
        {
            var companyFile = Start.SignIn("JournalRules");
            NewAccount(companyFile, AccountType.Asset, "1500", "Term Deposit", 0m);
            // A second account numbered 1500 is refused, and NewAccount throws from its save
            // before its lookup by name.
            Assert.Throws<HuxleyUIException>(() => NewAccount(companyFile, AccountType.Asset, "1500", "Second Deposit", 0m));

            var accounts = Accounts(companyFile).ToDictionary(a => a.Identifier, a => a.Id);
            // The tax code cache is refreshed so that GST can be read from the cached map.
            companyFile.RefreshCache(new[] { SetType.TaxCodeSet });
            var gst = companyFile.GetCachedItemMap<ITaxCode>().Values.Single(t => t.Code == "GST");
            int journalId;
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                var journal = Facade(context, new UIGeneralAccountingEvent(context.GetNewContainerObject().GeneralAccountingEvent), context.CreateService<IGeneralAccountingService>() as IValidator);
                var debit = journal.Lines.AddNew();
                debit.Account = Facade(context, new UIAccount(Accounts(companyFile).Single(a => a.Id == accounts["1-1110"])), null);
                debit.Debit = 110m;
                // A single debit line is refused.
                Assert.Throws<HuxleyUIException>(() => Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject));

                // A sale of 100 plus 10% GST: the credit line's tax makes the entry balance.
                journal.IsCollected = true;
                var credit = journal.Lines.AddNew();
                credit.Account = Facade(context, new UIAccount(Accounts(companyFile).Single(a => a.Id == accounts["4-1000"])), null);
                credit.Credit = 100m;
                credit.TaxCode = Facade(context, new UITaxCode(gst), null);
                Assert.Equal(10m, journal.TotalTax);
                Assert.Equal(0m, journal.OutOfBalance);
                Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject);
                journalId = context.UpdatedId.Value;
            }
            // The cheque account holds 110, sales 100, and 2-1310, the account the tax posts to
            // here, holds 10.
            Assert.Equal(new[] { 110m, 100m, 10m }, Balances(companyFile, accounts["1-1110"], accounts["4-1000"], accounts["2-1310"]));

            // The reversal swaps each line's side and numbers itself next; saved, it undoes the entry.
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                // The reversal is built from the saved entry by id and is saved as given, with no
                // facade.
                var reversal = context.GetReversalContainerObject(journalId).GeneralAccountingEvent;
                Assert.Equal("GJ000002", reversal.EventId);
                Assert.True(reversal.IsReversal);
                // The first line, the debit, becomes a credit, and the second line becomes a
                // debit.
                Assert.Equal(new[] { true, false }, reversal.Lines.Select(l => l.IsCredit));
                Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = reversal);
            }
            // All three accounts return to zero, so the reversal posted the same amounts on the
            // other sides.
            Assert.Equal(new[] { 0m, 0m, 0m }, Balances(companyFile, accounts["1-1110"], accounts["4-1000"], accounts["2-1310"]));
        }

        [Fact]
        public void ANewAccountGoesUnderItsHeaderWhoseBalanceSumsItsAccountsAndOtherIncomeIsACredit()
        {
            var companyFile = Start.SignIn("Headers");
            // The deposit opens at 400, and the new Other Income account opens at zero.
            var deposit = NewAccount(companyFile, AccountType.Asset, "1500", "Term Deposit", 400m);
            var interest = NewAccount(companyFile, AccountType.OtherIncome, "1000", "Interest Income", 0m);
            var accounts = Accounts(companyFile).ToDictionary(a => a.Identifier, a => a.Id);
            // The new asset account is placed under the 1-0000 header.
            Assert.Equal(accounts["1-0000"], Accounts(companyFile).Single(a => a.Id == deposit).ParentAccountId);

            // 250 of interest paid into the cheque account.
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                var journal = Facade(context, new UIGeneralAccountingEvent(context.GetNewContainerObject().GeneralAccountingEvent), null);
                var debit = journal.Lines.AddNew();
                debit.Account = Facade(context, new UIAccount(Accounts(companyFile).Single(a => a.Id == accounts["1-1110"])), null);
                debit.Debit = 250m;
                var credit = journal.Lines.AddNew();
                credit.Account = Facade(context, new UIAccount(Accounts(companyFile).Single(a => a.Id == interest)), null);
                credit.Credit = 250m;
                Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject);
            }
            // Interest shows its credit as a positive 250. The asset header gives 400 + 250 = 650
            // from the deposit and the cheque account, and the cheque account holds 250.
            Assert.Equal(new[] { 250m, 650m, 250m }, Balances(companyFile, interest, accounts["1-0000"], accounts["1-1110"]));
        }

        /// <summary>
        /// Returns the current balances of the given accounts in argument order. An id with no
        /// balance row makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        internal static decimal[] Balances(IUICompanyFile companyFile, params int[] accountIds)
        {
            using (var context = (BalancesAccountContext)companyFile.GetNewContext(UIViewType.BalancesAccount))
            {
                var balances = context.GetBalancesAccountContainer(true).AccountBalances.ToDictionary(b => b.AccountId, b => b.CurrentBalance.Value);
                return accountIds.Select(id => balances[id]).ToArray();
            }
        }
    }
}
