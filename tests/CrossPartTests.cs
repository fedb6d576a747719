/*
 * Checks that entries saved on one screen show up correctly on others. Each test signs in to a
 * company file by name, records journals, invoices, payments, bills, bank entries, transfers,
 * stock moves or time billing through the other test classes' helpers, and saves each entry before
 * making the next. It then compares account balances, bank and item registers and a job summary
 * with figures worked out by hand. BalancesTheJournalRowsNetTo is the shared check: it reads the
 * balances screen and the transaction journal, asserts they agree account by account, and returns
 * balances keyed by account number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.SalesAU;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.CashTransactions;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Jobs that join parts: what one part saves shows on the screens of another.
    /// </summary>
    public class CrossPartTests
    {
        [Fact]
        public void EachKindOfEntryPostsToTheLedgerAndTheJournalRowsNetToTheBalances()
        {
            var companyFile = Start.SignIn("CrossLedger");
            // Maps account number to id; ToDictionary throws on a repeated number, so each number
            // must occur once among the listed accounts.
            var accounts = AccountsTests.Accounts(companyFile).ToDictionary(a => a.Identifier, a => a.Id);
            var cheque = accounts["1-1110"];

            // A journal: 1000 into the cheque account from retained earnings.
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                // The journal facade wraps a fresh GeneralAccountingEvent; its two lines below
                // carry 1000 on each side.
                var journal = AccountsTests.Facade(context, new UIGeneralAccountingEvent(context.GetNewContainerObject().GeneralAccountingEvent), null);
                var debit = journal.Lines.AddNew();
                debit.Account = SalesTests.Account(companyFile, context, "Cheque Account");
                debit.Debit = 1000m;
                var credit = journal.Lines.AddNew();
                credit.Account = SalesTests.Account(companyFile, context, "Retained Earnings");
                credit.Credit = 1000m;
                // The callback puts the facade's business object into the container the context
                // saves.
                AccountsTests.Save<IRecordJournalContainer>(context, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal.BusinessObject);
            }

            // An invoice of 500 + 50 GST, 330 of it paid into the cheque account.
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            SalesTests.SaveInvoice(companyFile, customer, (500m, "GST"));
            // NewPayment hands back the receive-payment context through receive, and that context
            // saves the payment below.
            var payment = SalesTests.NewPayment(companyFile, customer, out var receive);
            payment.Account = SalesTests.Account(companyFile, receive, "Cheque Account");
            payment.AmountReceived = 330m;
            // Single means the customer has exactly one open invoice. Applying 330 of its 550
            // leaves 220 owing, which with the later 209 of time billing gives the 429 expected on
            // debtors.
            payment.Lines.Single().AppliedAmount = 330m;
            receive.ProcessContainerObject();

            // A bill of 300 + 30 GST, 165 of it paid from the cheque account.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Coastal Supplies");
            PurchasesTests.SaveBill(companyFile, supplier, 300m);
            var pay = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var billPayment = PurchasesTests.NewBillPayment(companyFile, pay, supplier);
            // Single input line: the one open bill of 330, of which 165 is paid, leaving 165 on
            // creditors.
            billPayment.Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 165m;
            pay.ProcessContainerObject();

            // Spend 220 and receive 440, both tax inclusive at GST; transfer 100 to undeposited funds.
            BankingTests.Enter(companyFile, true, cheque, "Purchases", 220m, inclusiveTaxCode: "GST");
            BankingTests.Enter(companyFile, false, cheque, "Sales", 440m, inclusiveTaxCode: "GST");
            var transferContext = (TransferMoneyEventContext)companyFile.GetNewContext(UIViewType.TransferMoneyEvent);
            var transfer = new UITransferMoney(transferContext.GetNewContainerObject().TransferMoneyEvent);
            transfer.SetContext(transferContext);
            transfer.AccountFrom = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(cheque);
            transfer.AccountTo = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(accounts["1-1210"]);
            transfer.Amount = 100;
            // ProcessContainerObject raises this event to fill the container, so the handler is
            // subscribed first; without it the transfer would not reach the saved container.
            transferContext.SetContainerContents += args => ((ITransferMoneyEventContainer)args.Container).TransferMoneyEvent = transfer.BusinessObject;
            transferContext.ProcessContainerObject();

            // A time-billing invoice of 2 hours at 95 + GST on a job, to the sales account.
            var job = JobsTests.NewJob(companyFile, "500", "Fit-out", false);
            // The activity's income account and sold tax code decide where the billed time posts:
            // sales and GST collected.
            var activityId = JobsTests.NewActivity(companyFile, "LAB", 95m, (a, context) =>
            {
                a.IncomeAccount = SalesTests.Account(companyFile, context, "Sales");
                a.SoldTaxCode = SalesTests.TaxCode(companyFile, context, "GST");
            });
            // 2 hours at the activity's 95 is 190, plus 19 GST; that gives the 209 on debtors and
            // the 19 in GST collected.
            JobsTests.NewSlip(companyFile, activityId, 7, 8, 2m, DateTime.Today, job.Id);
            var billing = JobsTests.Open<TimeBillingInvoiceContext>(companyFile, UIViewType.TimeBillingInvoice);
            // The slip summaries are read first and then handed to the container in the save
            // callback.
            var slips = billing.GetFilteredActivitySummaries(8, null, null, true, true).ActivitySlipSummaries.ToList();
            Assert.Empty(JobsTests.Save(billing, c =>
            {
                ((TimeBillingInvoiceContainer)c).CustomerId = 8;
                ((TimeBillingInvoiceContainer)c).ActivitySlipSummaries = slips;
            }));

            // Worked out by hand: cheque 1000 + 330 - 165 - 220 + 440 - 100; debtors 550 - 330 + 209;
            // GST paid 30 + 20; creditors 330 - 165; GST collected 50 + 40 + 19; sales 500 + 400 + 190.
            var expected = new Dictionary<string, decimal>
            {
                { "1-1110", 1285m }, { "1-1210", 100m }, { "1-1310", 429m }, { "1-1330", 50m }, { "2-1510", 165m },
                { "2-1310", 109m }, { "3-8000", 1000m }, { "4-1000", 1090m }, { "5-1000", 500m },
            };
            var balances = BalancesTheJournalRowsNetTo(companyFile);
            // A Dictionary's Keys and Values enumerate in matching order, so each expected figure
            // lines up with the balance looked up for its account; an account number missing from
            // balances throws.
            Assert.Equal(expected.Values, expected.Keys.Select(k => balances[k]));

            // The bank register runs to the cheque account's balance; the job earned the billed 190.
            using (var context = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister))
            {
                // The cheque account's rows are wrapped so their running balances can be read.
                var rows = context.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries.Select(s => new UIBankRegisterSummary(s)).ToList();
                // Six rows in all: the journal, the customer payment, the bill payment, the spend,
                // the receipt and the transfer.
                Assert.Equal(6, rows.Count);
                Assert.Equal(1285m, rows.Last().Balance);
            }
            // The job's income is the 190 before GST from the time billing, the only entry here
            // that names the job.
            var summary = JobsTests.Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(job.Id).JobSummary;
            Assert.Equal(190m, summary.CurrentBalanceIncome);
        }

        [Fact]
        public void StockEntriesAndBankedPaymentsPostToTheLedgerAndTheJournalRowsNetToTheBalances()
        {
            var companyFile = Start.SignIn("CrossStock");
            var cheque = AccountsTests.Accounts(companyFile).Single(a => a.Identifier == "1-1110").Id;

            // 40 widgets in at 4.80 and 10 parts at 1.50 against inventory adjustments; 3 kits
            // built of 2 parts each.
            var widget = SalesTests.StockedItem(companyFile, "W-1", 14.50m, "GST", 40m, 4.80m);
            var part = InventoryTests.NewItem(companyFile, "P-1", "Part");
            InventoryTests.Adjust(companyFile, part, 10m, 1.50m);
            InventoryTests.NewKit(companyFile, part, 2);
            // 3 kits of 2 parts each take 6 parts at 1.50 out of stock and bring 9.00 of kits in.
            InventoryTests.Build(companyFile, 3);

            // 10 more widgets billed at 5.00 + GST: the widgets now cost (192 + 50) / 50 = 4.84.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme");
            // 10 × 5.00 = 50.00 plus 5.00 GST gives creditors 55. The widgets' average cost
            // becomes (192 + 50) / (40 + 10) = 4.84.
            PurchasesTests.SaveItemBill(companyFile, supplier, widget, 10m, 5.00m);

            // 6 widgets sold at 14.50 + GST, paid with no account named, so into undeposited funds.
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            var sale = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = SalesTests.NewInvoice(companyFile, sale, customer);
            invoice.EnterSalesLayoutType = LayoutType.Item;
            // 6 × 14.50 = 87.00 plus 8.70 GST gives the 95.70 paid next. Cost of sales is 6 × 4.84
            // = 29.04.
            SalesTests.AddItem(invoice, widget, 6m);
            SalesTests.Save(sale, invoice);
            var payment = SalesTests.NewPayment(companyFile, customer, out var receive);
            payment.AmountReceived = 95.70m;
            // The payment is fully applied to the one open invoice, so debtors go back to 0.
            payment.Lines.Single().AppliedAmount = 95.70m;
            receive.ProcessContainerObject();

            // The bank deposit lists the payment and takes it into the cheque account.
            var depositContext = (PrepareBankDepositContext)companyFile.GetNewContext(UIViewType.PrepareBankDeposit);
            var container = depositContext.GetNewContainerObject();
            // Single asserts that this payment is the only one waiting to be deposited.
            var waiting = new UIPrepareBankDepositSummary(container.PrepareBankDepositSummaries.Single());
            Assert.Equal(95.70m, waiting.Amount.Value);
            waiting.DepositCheckState = true;
            var deposit = container.CashReceiptEvent;
            deposit.AccountId = cheque;
            // The payment is taken into the deposit by adding its linked cash receipt line to the
            // event's lines, besides ticking its summary.
            deposit.Lines.Add(waiting.LinkedCashReceiptLine.BusinessObject);
            depositContext.SetContainerContents += args => ((PrepareBankDepositContainer)args.Container).CashReceiptEvent = deposit;
            depositContext.ProcessContainerObject();
            // A fresh context finds nothing left waiting, so the deposited payment has left
            // undeposited funds.
            Assert.Empty(((PrepareBankDepositContext)companyFile.GetNewContext(UIViewType.PrepareBankDeposit)).GetNewContainerObject().PrepareBankDepositSummaries);

            // The widget's register labels its adjustment, bill and sale by their journals.
            var register = ((ItemRegisterContext)companyFile.GetNewContext(UIViewType.ItemRegister)).GetItemRegisterList(DateTime.Today, DateTime.Today, widget).ItemRegisterList;
            // The sources are sorted, so only which journals appear is checked, not their order.
            // The build touches parts and kits, not widgets.
            Assert.Equal(new[] { "IJ", "PJ", "SJ" }, register.Select(r => new UIItemRegisterSummary(r).Source).OrderBy(s => s));

            // Worked out by hand: inventory 192 + 15 - 9 + 9 + 50 - 6 x 4.84, what 44 widgets, 4
            // parts and 3 kits are worth; adjustments -(192 + 15); cost of sales 6 x 4.84; GST paid
            // 5, creditors 55; sales 87, GST collected 8.70; debtors 95.70 - 95.70; undeposited
            // funds 95.70 - 95.70; cheque 95.70.
            var expected = new Dictionary<string, decimal>
            {
                { "1-1400", 227.96m }, { "5-3000", -207m }, { "5-1000", 29.04m }, { "1-1330", 5m }, { "2-1510", 55m },
                { "4-1000", 87m }, { "2-1310", 8.70m }, { "1-1310", 0m }, { "1-1210", 0m }, { "1-1110", 95.70m },
            };
            var balances = BalancesTheJournalRowsNetTo(companyFile);
            Assert.Equal(expected.Values, expected.Keys.Select(k => balances[k]));

            // The build moved the parts' 9.00 out of inventory and the kits' 9.00 in.
            using (var context = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                // Every filter is null and Period13Options is its default. Only the build's rows
                // are kept: it follows the two adjustments, numbered IJ000001 and IJ000002.
                var rows = context.GetTransactionsByAccount(null, null, null, null, null, null, null, null, null, default(Period13Options)).Transactions.Where(r => r.EventIdentifier == "IJ000003").ToList();
                Assert.Equal(new[] { "1-1400", "1-1400" }, rows.Select(r => r.Account));
                // Credit ?? Debit reads whichever side a row has. One row is 9.00 of parts leaving
                // 1-1400 and the other is 9.00 of kits entering it, so the build leaves the
                // inventory total unchanged.
                Assert.Equal(new decimal?[] { 9m, 9m }, rows.Select(r => r.Credit ?? r.Debit));
            }
        }

        [Fact]
        public void BankAndItemRegistersRunOneDaysEntriesInTheOrderEntered()
        {
            var companyFile = Start.SignIn("RegisterOrder");
            // Cheque Account: a journal of 2000 into it, then a spend of 165 and a receipt of 308.
            var journalContext = JobsTests.Open<RecordJournalContext>(companyFile, UIViewType.EnterGeneralAccountingEvents);
            var journal = journalContext.GetNewContainerObject().GeneralAccountingEvent;
            // These journal lines come from the general accounting service instead of the journal
            // facade, so account, amount and side are set on the raw lines.
            var lines = journalContext.CreateService<IGeneralAccountingService>();
            var cheque = BankingTests.AccountId(companyFile, "Cheque Account");
            foreach (var account in new[] { cheque, BankingTests.AccountId(companyFile, "Retained Earnings") })
            {
                var line = lines.GetLine();
                line.AccountId = account;
                line.Amount.Value = 2000m;
                // Only the Retained Earnings line is a credit, so the cheque account is debited
                // 2000 and the journal balances.
                line.IsCredit = account != cheque;
                journal.Lines.Add(line);
            }
            Assert.Empty(JobsTests.Save(journalContext, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal));
            BankingTests.Enter(companyFile, true, cheque, "Purchases", 165m);
            BankingTests.Enter(companyFile, false, cheque, "Sales", 308m);
            var bank = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            bank.GetContainerObject();
            // The running balances follow the entry order: 2000, then 2000 - 165 = 1835, then 1835
            // + 308 = 2143. All three entries fall on today.
            Assert.Equal(new decimal?[] { 2000m, 1835m, 2143m }, bank.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries.Select(r => new UIBankRegisterSummary(r).Balance));

            // An item adjusted +20 at 2.00, sold 5, billed 10 at 2.50, adjusted -6: by hand the sale
            // costs 5 x 2.00 = 10.00 and the -6 goes at 55.00 / 25 = 2.20 each.
            var part = SalesTests.StockedItem(companyFile, "P-1", 9m, "GST", 20m, 2m);
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = SalesTests.NewInvoice(companyFile, context, CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders"));
            invoice.EnterSalesLayoutType = LayoutType.Item;
            SalesTests.AddItem(invoice, part, 5m);
            SalesTests.Save(context, invoice);
            PurchasesTests.SaveItemBill(companyFile, CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme"), part, 10m, 2.5m);
            // No unit cost is given, so the line takes it from the stock: 55.00 / 25 = 2.20, and
            // -6 comes to -13.20.
            InventoryTests.Adjust(companyFile, part, -6m, null);

            var register = ((ItemRegisterContext)companyFile.GetNewContext(UIViewType.ItemRegister))
                .GetItemRegisterList(DateTime.Today, DateTime.Today, part).ItemRegisterList
                .Select(r => new UIItemRegisterSummary(r)).ToList();
            // On hand runs 20, 20 - 5 = 15, 15 + 10 = 25, 25 - 6 = 19, in the order entered.
            Assert.Equal(new double?[] { 20, 15, 25, 19 }, register.Select(r => r.OnHand));
            Assert.Equal(new decimal?[] { 40m, -10m, 25m, -13.2m }, register.Select(r => r.Amount));
            // Current value runs 40, 40 - 10 = 30, 30 + 25 = 55, 55 - 13.20 = 41.80.
            Assert.Equal(new decimal?[] { 40m, 30m, 55m, 41.8m }, register.Select(r => r.CurrentValue));
        }

        /// <summary>
        /// Each account's balance on the balances screen, by number, after checking that the
        /// transaction journal's rows net to it.
        /// </summary>
        internal static Dictionary<string, decimal> BalancesTheJournalRowsNetTo(IUICompanyFile companyFile)
        {
            // Header accounts are left out, so only posting accounts are checked and returned.
            var accounts = AccountsTests.Accounts(companyFile).Where(a => !a.IsHeader).ToList();
            Dictionary<int, decimal> balances;
            using (var context = (BalancesAccountContext)companyFile.GetNewContext(UIViewType.BalancesAccount))
            {
                // Balances are keyed by account id; a non-header account missing here makes the
                // lookups below throw.
                balances = context.GetBalancesAccountContainer(true).AccountBalances.ToDictionary(b => b.AccountId, b => b.CurrentBalance.Value);
            }
            using (var context = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                var rows = context.GetTransactionsByAccount(null, null, null, null, null, null, null, null, null, default(Period13Options)).Transactions;
                // Rows are matched to an account by its number and netted as debit minus credit,
                // with the sign flipped for credit accounts. So a 1000 credit to retained earnings
                // nets to +1000, as the balances screen shows it.
                var net = accounts.Select(a => rows.Where(r => r.Account == a.Identifier).Sum(r => ((r.Debit ?? 0m) - (r.Credit ?? 0m)) * (a.IsCredit ? -1 : 1))).ToList();
                // Both lists follow the account order, so a mismatch shows at the position of the
                // account whose rows disagree.
                Assert.Equal(accounts.Select(a => balances[a.Id]), net);
            }
            // Keyed by account number, so tests can look balances up by the numbers they worked
            // out by hand.
            return accounts.ToDictionary(a => a.Identifier, a => balances[a.Id]);
        }
    }
}
