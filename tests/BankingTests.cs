/*
 * Exercises the banking screens end to end: bank feed rules and feeds, spend, receive and transfer
 * money, reconciliation, the bank register, deposits, cheque printing and numbering, electronic
 * payments and transfer templates. Each fact signs in to its own company file, opens a context for
 * a screen, wraps the container's business object in its UI facade and sets the facade's context
 * before editing it. To save, a fact hooks SetContainerContents to put the edited object into the
 * container and ProcessValidationMessages to capture or decline refusals, then calls
 * ProcessContainerObject. Results are then read back through fresh contexts. The helpers
 * AccountId, Account, Enter, SendWaiting and Balance share this pattern so that each fact sets up
 * only the data it checks.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Banking;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.BankFeeds;
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.EventArgs;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.BankFeeds;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.CashTransactions;
using VALNEVIK.Huxley.UI.Model.Facades.FindTransactions;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// The banking screens: bank feeds, bank feed rules and matching, through their contexts and
    /// facades on the stand-in.
    /// </summary>
    public class BankingTests
    {
        /// <summary>
        /// Resolves an account's id from its exact name. The account cache is refreshed first, so
        /// accounts made earlier in the same file are found. Single throws if no account, or more
        /// than one, has that name.
        /// </summary>
        internal static int AccountId(IUICompanyFile companyFile, string name)
        {
            companyFile.RefreshCache(new[] { SetType.Account });
            Assert.True(companyFile.TryGetLookupData<IAccountLookup>(out var accounts));
            return accounts.Single(a => a.AccountName == name).Id;
        }

        /// <summary>
        /// Turns validation results into their codes so a fact can count or compare them.
        /// </summary>
        private static IEnumerable<UIValidationCode> Codes(IEnumerable<IUIValidationResult> results)
        {
            // The code is read from the concrete UIValidationResult, so a result of any other
            // implementation makes this cast throw.
            return results.Select(r => ((VALNEVIK.Huxley.UI.Framework.BusinessRules.UIValidationResult)r).Code);
        }

        [Fact]
        public void BankFeedRuleIsValidatedSavedAndListed()
        {
            // A new rule is built from a fresh container's business object and bound to the detail
            // context; validation runs against that context.
            var companyFile = Start.SignIn("Rules");
            var context = (BankFeedRuleDetailContext)companyFile.GetNewContext(UIViewType.BankFeedRuleDetail);
            var container = context.GetNewContainerObject();
            var rule = new UIBankFeedRule(container.BankFeedRule);
            rule.SetContext(context);

            // No condition has a value, and the amount condition must list numbers.
            Assert.Equal(3, Codes(rule.ValidationResults()).Count(c => c == UIValidationCode.BankFeedRuleConditionCriteriaValueMissing));
            // Each code has a number of its own: only NoError's three aliases share one.
            Assert.Equal(System.Enum.GetNames(typeof(UIValidationCode)).Length - 3, System.Enum.GetValues(typeof(UIValidationCode)).Cast<int>().Distinct().Count());
            // A word in the amount condition adds the invalid-amount code, on top of the missing
            // values already counted.
            rule.BankFeedRuleAmountConditionCriteriaValue = "twelve";
            Assert.Contains(UIValidationCode.BankFeedRuleConditionAmountCriteriaIsInvalid, Codes(rule.ValidationResults()));

            // A new rule shows as a summary rule; made advanced, its percentages must total 100.
            Assert.True(rule.IsSummaryRule);
            // Clearing IsSummaryRule makes the allocation list percentage based, so the single
            // line's 60 leaves the total at 60, not 100.
            rule.IsSummaryRule = false;
            rule.BankFeedRuleAllocationList.First().AllocationValue = 60;
            Assert.Contains(UIValidationCode.BankFeedRuleAdvancedTotalPercentageNot100, Codes(rule.ValidationResults()));
            // A new allocation line is filled with the remainder: 100 − 60 = 40, which brings the
            // total to 100.
            rule.BankFeedRuleAllocationList.AddNew();
            Assert.Equal(40, rule.BankFeedRuleAllocationList.Last().AllocationValue);
            Assert.True(rule.IsTotalPercentage100);

            // With two amounts in a comma-separated list and a text condition, every condition has
            // a value and nothing is left to report.
            rule.BankFeedRuleAmountConditionCriteriaValue = "12.50, 9.80";
            rule.BankFeedRuleConditionContainsOneOfManyCriteriaValue = "coffee";
            Assert.Empty(rule.ValidationResults());

            // The service refuses allocation lines without an account.
            context.SetContainerContents += args => ((IBankFeedsRuleContainer)args.Container).BankFeedRule = rule.BusinessObject;
            // Setting Proceed to false makes the save stop after the refusal is captured; the
            // context then throws, which ThrowsAny expects.
            UIProcessValidationMessageArgs refused = null;
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            Assert.NotNull(refused);

            // One message for the missing name and one for each of the two allocation lines, which
            // still have no account.
            Assert.Equal(new[] { "Name", "AccountLookup", "AccountLookup" }, refused.ValidationMessages.Select(m => m.PropertyName));

            // A payment rule for a supplier takes its taxable payments reporting.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c =>
            {
                // The supplier is saved with taxable payments reporting switched on, so choosing
                // it as the rule's card should carry that flag onto the rule.
                c.CompanyName = "Bean Traders";
                ((UISupplier)c).BuyingDetails.TaxablePaymentsReporting = true;
            });
            // BuildLookup makes a card lookup from the saved card's id through the rule's context.
            rule.Card = rule.BuildLookup<UICardLookup, ICardLookup>(supplier);
            Assert.True(rule.TaxablePaymentsReporting);

            rule.Name = "Coffee";
            // Both allocation lines, 60 and 40, are pointed at the cheque account, which clears
            // the last two refusals. The earlier SetContainerContents handler is still attached,
            // so the next save sends the edited rule.
            var cheque = AccountId(companyFile, "Cheque Account");
            foreach (var allocation in rule.BankFeedRuleAllocationList)
            {
                allocation.AccountLookup = rule.BuildLookup<UIAccountLookup, IAccountLookup>(cheque);
            }
            // This save has no refusal, so it completes without throwing.
            context.ProcessContainerObject();

            var list = (BankFeedsRuleListContext)companyFile.GetNewContext(UIViewType.BankFeedsRuleList);
            // The rule list is read through a new context, so what it holds comes from the saved
            // file and not from the edited object.
            var saved = new UIBankFeedRuleList(list.GetContainerObject().BankFeedRules.ToList()).Single();
            Assert.Equal("Coffee", saved.Name);
            Assert.Equal(2, saved.BankFeedRuleAllocationList.Count);
            Assert.Equal("coffee", saved.BankFeedRuleConditionContainsOneOfManyCriteriaValue);
        }

        /// <summary>
        /// Shows that accepting a refusal does not force a save: the service still throws and
        /// nothing is stored.
        /// </summary>
        [Fact]
        public void AnUnnamedBankFeedRuleIsRefusedEvenWhenTheUserGoesOn()
        {
            var companyFile = Start.SignIn("UnnamedRule");
            var context = (BankFeedRuleDetailContext)companyFile.GetNewContext(UIViewType.BankFeedRuleDetail);
            var rule = new UIBankFeedRule(context.GetNewContainerObject().BankFeedRule);
            rule.SetContext(context);
            // Only the name is left empty; the condition and the single allocation's account are
            // valid.
            rule.BankFeedRuleConditionContainsOneOfManyCriteriaValue = "coffee";
            rule.BankFeedRuleAllocationList.Single().AccountLookup = rule.BuildLookup<UIAccountLookup, IAccountLookup>(AccountId(companyFile, "Cheque Account"));

            context.SetContainerContents += args => ((IBankFeedsRuleContainer)args.Container).BankFeedRule = rule.BusinessObject;
            UIProcessValidationMessageArgs refused = null;
            // Unlike the other facts, this handler lets the user go on (Proceed = true), yet the
            // save still ends in a HuxleyApplicationException.
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = true; };
            var successes = 0;
            // Counts each ProcessContainerSuccess raised, so the count shows whether a save
            // actually went through.
            context.ProcessContainerSuccess += args => successes++;
            Assert.Throws<API.Core.HuxleyApplicationException>(() => context.ProcessContainerObject());

            // The refusal names only Name, so the other fields passed validation.
            Assert.Equal(new[] { "Name" }, refused.ValidationMessages.Select(m => m.PropertyName));
            Assert.Equal(0, successes);
            var list = (BankFeedsRuleListContext)companyFile.GetNewContext(UIViewType.BankFeedsRuleList);
            Assert.Empty(list.GetContainerObject().BankFeedRules);

            // Naming the rule and saving again through the same context and handlers succeeds
            // once, and the list then holds exactly that rule.
            rule.Name = "Coffee";
            context.ProcessContainerObject();
            Assert.Equal(1, successes);
            Assert.Equal("Coffee", ((BankFeedsRuleListContext)companyFile.GetNewContext(UIViewType.BankFeedsRuleList)).GetContainerObject().BankFeedRules.Single().Name);
        }

        /// <summary>
        /// Gets a full UI account for an id. A lookup made with no business object is given the
        /// context, builds a lookup by id, and is converted to its UI entity, which is what line
        /// and adjustment account properties take.
        /// </summary>
        private static UIAccount Account(IUIContext context, int id)
        {
            var lookup = new UIAccountLookup(null);
            lookup.SetContext(context);
            return (UIAccount)lookup.BuildLookup<UIAccountLookup, IAccountLookup>(id).GetUIEntityFromLookup();
        }

        [Fact]
        public void SpendMoneyAllocatesTheAmountPaidAcrossLinesAndSaves()
        {
            // Shows how a spend money splits its paid amount: each new line takes whatever is
            // still unallocated.
            var companyFile = Start.SignIn("Spend");
            var cheque = AccountId(companyFile, "Cheque Account");
            var context = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            var payment = new UICashPaymentEvent(context.GetNewContainerObject(cheque).CashPaymentEvent);
            payment.SetContext(context);

            // A new line picks up what is still unallocated.
            payment.PaidAmount = 150;
            var purchases = payment.Lines.AddNew();
            purchases.Account = Account(context, AccountId(companyFile, "Purchases"));
            Assert.Equal(150, purchases.Amount);
            // Cutting the first line to 100 leaves 150 − 100 = 50 out of balance.
            purchases.Amount = 100;
            Assert.Equal(50, payment.OutOfBalance);
            // The second line picks up the 50 still owed, so the out-of-balance amount falls to 0
            // and the total stays at 150.
            var freight = payment.Lines.AddNew();
            freight.Account = Account(context, AccountId(companyFile, "Freight Paid"));
            Assert.Equal(50, freight.Amount);
            Assert.Equal(0, payment.OutOfBalance);
            Assert.Equal(150, payment.Amount.Value);

            // The handler hands the edited event to the container; ProcessContainerObject then
            // saves it and records UpdatedId and SavedEventId on the context.
            context.SetContainerContents += args => ((ISpendMoneyContainer)args.Container).CashPaymentEvent = payment.BusinessObject;
            context.ProcessContainerObject();

            var reloaded = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            // The saved event is reopened by the id the save reported, in a separate context, so
            // its lines and total come from storage.
            var saved = new UICashPaymentEvent(reloaded.GetContainerObjectById(context.UpdatedId.Value).CashPaymentEvent);
            saved.SetContext(reloaded);
            Assert.Equal(context.SavedEventId, saved.BusinessObject.EventId);
            Assert.Equal(new[] { 100m, 50m }, saved.Lines.Select(l => l.Amount));
            Assert.Equal(150, saved.Amount.Value);
        }

        [Fact]
        public void SpendMoneyToASupplierStartsItsLinesOnTheSuppliersExpenseAccount()
        {
            // Shows that choosing a supplier makes new lines default to the supplier's expense
            // account.
            var companyFile = Start.SignIn("SpendSupplier");
            var cheque = AccountId(companyFile, "Cheque Account");
            var purchasesId = AccountId(companyFile, "Purchases");
            // The supplier is saved with Purchases as its buying expense account.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c =>
            {
                c.CompanyName = "Acme Supplies";
                ((UISupplier)c).BuyingDetails.ExpenseAccountId = purchasesId;
            });
            var context = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            var payment = new UICashPaymentEvent(context.GetNewContainerObject(cheque).CashPaymentEvent);
            payment.SetContext(context);
            // The card is set before any line exists; the line added next starts on the supplier's
            // expense account.
            payment.Card = payment.BuildLookup<UICardLookup, ICardLookup>(supplier);
            var line = payment.Lines.AddNew();
            Assert.Equal(purchasesId, line.Account.Id);
            // No PaidAmount is set here, so the event's total comes from the line: 80.
            line.Amount = 80;
            Assert.Equal(80, payment.Amount.Value);

            context.SetContainerContents += args => ((ISpendMoneyContainer)args.Container).CashPaymentEvent = payment.BusinessObject;
            context.ProcessContainerObject();

            var reloaded = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            var saved = new UICashPaymentEvent(reloaded.GetContainerObjectById(context.UpdatedId.Value).CashPaymentEvent);
            saved.SetContext(reloaded);
            // Both the card and the single line's (account, amount) pair survive the save and
            // reload.
            Assert.Equal(supplier, saved.Card.Id);
            Assert.Equal(new[] { (purchasesId, 80m) }, saved.Lines.Select(l => (l.Account.Id, l.Amount)));
        }

        [Fact]
        public void ReceiveMoneyRefusesALineWithoutAnAccountAndSavesTheAllocatedReceipt()
        {
            // Shows that a receive money line with no account is refused, and that lines then
            // balance the receipt as spend money lines do.
            var companyFile = Start.SignIn("Receive");
            var context = (ReceiveMoneyContext)companyFile.GetNewContext(UIViewType.ReceiveMoney);
            var receipt = new UICashReceiptEvent(context.GetNewContainerObject(AccountId(companyFile, "Cheque Account")).CashReceiptEvent);
            receipt.SetContext(context);
            // Handlers are attached once at the start and serve both the refused save and the
            // later good one.
            context.SetContainerContents += args => ((IReceiveMoneyContainer)args.Container).CashReceiptEvent = receipt.BusinessObject;
            UIProcessValidationMessageArgs refused = null;
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };

            receipt.ReceivedAmount = 220;
            // A line added before any account is chosen still exists on the receipt; saving it as
            // it stands must be refused.
            var blank = receipt.Lines.AddNew();
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            // At least one refusal is attached to the receipt line itself, not only to the
            // receipt.
            Assert.Contains(refused.ValidationMessages, m => m.UIObject is UICashReceiptEventLine);

            // Once the line has an account it takes the unallocated 220; it is cut to 200 and the
            // second line takes the other 20, leaving nothing out of balance.
            blank.Account = Account(context, AccountId(companyFile, "Sales"));
            Assert.Equal(220, blank.Amount);
            blank.Amount = 200;
            receipt.Lines.AddNew().Account = Account(context, AccountId(companyFile, "Freight Collected"));
            Assert.Equal(0, receipt.OutOfBalance);
            context.ProcessContainerObject();

            var reloaded = (ReceiveMoneyContext)companyFile.GetNewContext(UIViewType.ReceiveMoney);
            // The receive money context reloads by id through GetContainerObject, not through
            // GetContainerObjectById as spend money does.
            var saved = new UICashReceiptEvent(reloaded.GetContainerObject(context.UpdatedId.Value).CashReceiptEvent);
            saved.SetContext(reloaded);
            Assert.Equal(new[] { 200m, 20m }, saved.Lines.Select(l => l.Amount));
            Assert.Equal(220, saved.Amount.Value);
            // Customer payments follow on in the receipts' series.
            Assert.Equal("00000002", ((ReceivePaymentContext)companyFile.GetNewContext(UIViewType.ReceivePayment)).GetNewContainerObject().ReceivePayment.EventId);
        }

        [Fact]
        public void ReversingATaxInclusiveSpendAndReceiveMoneyUndoesTheirTaxToo()
        {
            // Makes one tax-inclusive payment and one tax-inclusive receipt, reverses both, and
            // saves only the payment's reversal.
            var companyFile = Start.SignIn("Reversals");
            var cheque = AccountId(companyFile, "Cheque Account");
            Enter(companyFile, true, cheque, "Purchases", 220, inclusiveTaxCode: "GST");
            Enter(companyFile, false, cheque, "Sales", 440, inclusiveTaxCode: "GST");

            // 220 paid is 200 to purchases and 20 of GST, 440 received is 400 of sales and 40 of GST; a reversal is its
            // entry at the opposite sign, tax too, and once saved the accounts it took are back at 0.
            var receive = (ReceiveMoneyContext)companyFile.GetNewContext(UIViewType.ReceiveMoney);
            // Reversal containers are asked for by event id; the receipt reversal is only checked,
            // never saved.
            var receipt = new UICashReceiptEvent(receive.GetReversalContainerObject(1).CashReceiptEvent);
            receipt.SetContext(receive);
            // The receive facade calls its tax TotalTax, while the payment facade below calls it
            // TaxTotal.
            Assert.Equal((-440m, -40m), (receipt.Amount.Value, receipt.TotalTax));
            var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            var payment = new UICashPaymentEvent(spend.GetReversalContainerObject(1).CashPaymentEvent);
            payment.SetContext(spend);
            Assert.Equal((-220m, -20m), (payment.Amount.Value, payment.TaxTotal));
            // Only the spend money reversal is saved, so the receipt's 440 stays in the cheque
            // account.
            spend.SetContainerContents += args => ((ISpendMoneyContainer)args.Container).CashPaymentEvent = payment.BusinessObject;
            spend.ProcessContainerObject();

            // Cheque: −220 + 440 + 220 = 440. Purchases take 200 and the reversal takes it back;
            // GST Paid takes 20 and gives it back.
            Assert.Equal(new[] { 440m, 0m, 0m }, new[] { "Cheque Account", "Purchases", "GST Paid" }.Select(name => Balance(companyFile, AccountId(companyFile, name))));
        }

        /// <summary>
        /// Ticks the one payment waiting on Prepare Electronic Payments and sends it from the bank
        /// account in no offered format: the screen, the payment ticked and the payment saved.
        /// </summary>
        static (PrepareElectronicPaymentsContext, IPrepareElectronicPaymentSummary, ICashPaymentEvent) SendWaiting(IUICompanyFile companyFile, int bankAccountId)
        {
            // Each call opens a new screen and reads the waiting payments afresh; Single requires
            // exactly one to be waiting.
            var context = (PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments);
            var batch = context.GetNewContainerObject();
            var waiting = batch.PrepareElectronicPaymentSummaries.Single();
            // The waiting payment is ticked by passing its type, id, card id and amount. The
            // context returns lines keyed by selection, and the single line is added to the batch
            // payment.
            batch.CashPayment.Lines.Add(context.GetNewLinesBySelectedIds(new List<System.Tuple<VALNEVIK.Huxley.Presentation.API.ElectronicPaymentTypes, int, int, decimal>>
                { System.Tuple.Create(waiting.ElectronicPaymentType, waiting.Id, waiting.CardId, waiting.Amount) }).Values.Single());
            // Setting the bank account is what lets the save through; without it the service
            // refuses (see the electronic payment fact).
            batch.CashPayment.AccountId = bankAccountId;
            // PayRunTests.Save returns the refusals it gathered; an empty result means the batch
            // was saved. The FileExtension and SaveBankFile properties are never set here.
            Assert.Empty(PayRunTests.Save(context, c => c.CashPayment = batch.CashPayment));
            // The context is returned so callers can read its BankFileBuffer after the save.
            return (context, waiting, batch.CashPayment);
        }

        /// <summary>
        /// Pays (or receives) an amount through the spend (receive) money screen, allocated to one
        /// account.
        /// </summary>
        internal static void Enter(IUICompanyFile companyFile, bool spend, int bankAccountId, string allocateTo, decimal amount, bool electronic = false, string inclusiveTaxCode = null, int cardId = 0)
        {
            // Both branches follow the same steps: a new context, a new event for the bank
            // account, the amount before the line, the account, then the tax code.
            if (spend)
            {
                var context = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
                var payment = new UICashPaymentEvent(context.GetNewContainerObject(bankAccountId).CashPaymentEvent);
                payment.SetContext(context);
                // A card is set only for a positive id; the default 0 leaves the payment with no
                // card.
                if (cardId > 0)
                {
                    payment.Card = payment.BuildLookup<UICardLookup, ICardLookup>(cardId);
                }
                // Grouped with electronic payments, a spend money waits on Prepare Electronic
                // Payments instead of being treated as a cheque.
                payment.GroupWithElectronicPayments = electronic;
                // Any tax code makes the entry tax inclusive, so the amount given is the gross
                // amount: 220 with GST is 200 plus 20.
                payment.IsTaxInclusive = inclusiveTaxCode != null;
                // The paid amount goes in before the line is added, so the new line takes the
                // whole amount once its account is set.
                payment.PaidAmount = amount;
                var line = payment.Lines.AddNew();
                line.Account = Account(context, AccountId(companyFile, allocateTo));
                if (inclusiveTaxCode != null)
                {
                    // The tax code is set after the account; the line already holds the full gross
                    // amount at that point.
                    line.TaxCode = SalesTests.TaxCode(companyFile, context, inclusiveTaxCode);
                }
                // Each call uses a fresh context, so this handler serves only this one save.
                context.SetContainerContents += args => ((ISpendMoneyContainer)args.Container).CashPaymentEvent = payment.BusinessObject;
                context.ProcessContainerObject();
            }
            else
            {
                // Receipts have no card or electronic grouping, so cardId and electronic are
                // ignored on this path.
                var context = (ReceiveMoneyContext)companyFile.GetNewContext(UIViewType.ReceiveMoney);
                var receipt = new UICashReceiptEvent(context.GetNewContainerObject(bankAccountId).CashReceiptEvent);
                receipt.SetContext(context);
                receipt.IsTaxInclusive = inclusiveTaxCode != null;
                receipt.ReceivedAmount = amount;
                var line = receipt.Lines.AddNew();
                line.Account = Account(context, AccountId(companyFile, allocateTo));
                if (inclusiveTaxCode != null)
                {
                    line.TaxCode = SalesTests.TaxCode(companyFile, context, inclusiveTaxCode);
                }
                context.SetContainerContents += args => ((IReceiveMoneyContainer)args.Container).CashReceiptEvent = receipt.BusinessObject;
                context.ProcessContainerObject();
            }
        }

        [Fact]
        public void ReconcilingTicksOffStatementLinesAndWarnsOfLinesAfterTheStatementDate()
        {
            // Pays 150 and receives 220 in the cheque account, then reconciles only the deposit.
            var companyFile = Start.SignIn("Reconcile");
            var cheque = AccountId(companyFile, "Cheque Account");
            Enter(companyFile, true, cheque, "Purchases", 150);
            Enter(companyFile, false, cheque, "Sales", 220);

            var context = (ReconcileAccountsContext)companyFile.GetNewContext(UIViewType.ReconcileAccounts);
            var container = context.GetAccountDataContainerObject(new ReconcileAccountsFilter { AccountId = cheque, StatementDate = System.DateTime.Today });
            // The current balance is the deposit less the payment: 220 − 150 = 70.
            Assert.Equal(70, container.AccountBalance.CurrentBalance.Value);
            var lines = new UIReconcileTransactionJournalLineSummaryList(container.JournalLines);
            // Lines come in entry order and each carries an amount in only one column: the payment
            // as a withdrawal, the receipt as a deposit.
            Assert.Equal(new decimal?[] { 150, null }, lines.Select(l => l.WithdrawalAmount));
            Assert.Equal(new decimal?[] { null, 220 }, lines.Select(l => l.DepositAmount));

            // A statement dated before the deposit: reconciling it is only a warning.
            var deposit = lines.Single(l => l.DepositAmount.HasValue);
            // With a statement date before the deposit, Reconcile returns false and reports one
            // warning-severity result instead of throwing.
            Assert.False(context.Reconcile(new[] { deposit.BusinessObject }, System.DateTime.Today.AddDays(-1), out var warnings, false));
            Assert.Equal(VALNEVIK.Huxley.API.Core.Validation.Severity.Warning, warnings.Single().Severity);
            // On today's statement date the same line reconciles and the call returns true.
            Assert.True(context.Reconcile(new[] { deposit.BusinessObject }, System.DateTime.Today));

            var reloaded = (ReconcileAccountsContext)companyFile.GetNewContext(UIViewType.ReconcileAccounts);
            var left = reloaded.GetAccountDataContainerObject(new ReconcileAccountsFilter { AccountId = cheque, StatementDate = System.DateTime.Today });
            // Once reconciled, the deposit no longer appears among the lines, so only the 150
            // withdrawal is left.
            Assert.Equal(150, left.JournalLines.Single().Amount);

            // The reconciled deposit is no longer offered for change or deletion; the withdrawal still is.
            using (var journal = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                // Every filter argument is null or default, so the journal lists all of the
                // account's transactions, in the same order as above.
                var rows = journal.GetTransactionsByAccount(cheque, null, null, null, null, null, null, null, null, default(Period13Options)).Transactions
                    .Select(r => new UIFindTransactionDebitCreditSummary(r)).ToList();
                // The reconciled deposit, second in the list, can no longer be changed or deleted,
                // while the withdrawal still can.
                Assert.Equal(new[] { true, false }, rows.Select(r => r.IsBusinessEventAllowChange));
                Assert.Equal(new[] { true, false }, rows.Select(r => r.IsBusinessEventAllowDelete));
            }
            // Undoing today's reconciliation succeeds and returns true.
            Assert.True(reloaded.UndoReconciliation(cheque, System.DateTime.Today));
        }

        [Fact]
        public void TransferMoneyRefusesOneAccountOnBothSidesAndMovesTheAmount()
        {
            // Shows the transfer rule that the two accounts must differ, and then a transfer's
            // effect on both balances.
            var companyFile = Start.SignIn("Transfer");
            var cheque = AccountId(companyFile, "Cheque Account");
            var undeposited = AccountId(companyFile, "Undeposited Funds");
            var context = (TransferMoneyEventContext)companyFile.GetNewContext(UIViewType.TransferMoneyEvent);
            var transfer = new UITransferMoney(context.GetNewContainerObject().TransferMoneyEvent);
            transfer.SetContext(context);
            context.SetContainerContents += args => ((ITransferMoneyEventContainer)args.Container).TransferMoneyEvent = transfer.BusinessObject;
            UIProcessValidationMessageArgs refused = null;
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };

            transfer.AccountFrom = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(cheque);
            // The same account on both sides gives a single refusal, reported against AccountTo.
            transfer.AccountTo = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(cheque);
            transfer.Amount = 300;
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            Assert.Equal("AccountTo", refused.ValidationMessages.Single().PropertyName);

            // With Undeposited Funds as the destination the same context saves without refusal.
            transfer.AccountTo = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(undeposited);
            context.ProcessContainerObject();

            var reloaded = (TransferMoneyEventContext)companyFile.GetNewContext(UIViewType.TransferMoneyEvent);
            // SavedTransferMoneyId is the stored id used for reloading; SavedTransferMoneyEventId
            // is the reference it was given.
            var saved = new UITransferMoney(reloaded.GetContainerObject(context.SavedTransferMoneyId.Value).TransferMoneyEvent);
            Assert.Equal(300, saved.Amount);
            Assert.Equal(context.SavedTransferMoneyEventId, saved.Reference);
            // 300 leaves the cheque account and arrives in Undeposited Funds, so the balances are
            // −300 and +300.
            Assert.Equal(-300, Balance(companyFile, cheque));
            Assert.Equal(300, Balance(companyFile, undeposited));
            // A transfer is a general journal entry, numbered in the journals' series.
            Assert.Equal("GJ000001", saved.Reference);
            // The transfer took GJ000001, so a new general journal is offered GJ000002.
            Assert.Equal("GJ000002", ((RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents)).GetNewContainerObject().GeneralAccountingEvent.EventId);
        }

        [Fact]
        public void BankFeedsLinkToLedgerAccountsAndRulesProposeMatchesForTheirLines()
        {
            var companyFile = Start.SignIn("Feeds");
            var cheque = AccountId(companyFile, "Cheque Account");
            // Feeds are loaded from ManageBankFeeds and each one gets the manage context so it can
            // validate.
            var manage = (ManageBankFeedsContext)companyFile.GetNewContext(UIViewType.ManageBankFeeds);
            var feeds = manage.GetContainerObject().BankFeedAccounts.Select(a => new UIBankFeedAccount(a)).ToList();
            feeds.ForEach(f => f.SetContext(manage));
            // Before linking, the first feed reports its bank name and the not-associated status
            // text from the language resources.
            Assert.Equal("Commonwealth Bank", feeds[0].BankName);
            Assert.Equal(VALNEVIK.Huxley.UI.Resources.Languages.ManageBankFeeds_NotAssociated, feeds[0].Status);

            // A ledger account already linked to another feed is refused; a feed left without one
            // is warned that a new account will be made for it.
            feeds[0].Account = feeds[0].BuildLookup<UIAccountLookup, IAccountLookup>(cheque);
            // The second feed is given every feed's business object so it can see that the first
            // feed already holds the cheque account.
            feeds[1].SetFullBankFeedAccountList(feeds.Select(f => f.BusinessObject));
            // With no account of its own, the second feed is warned that a new ledger account will
            // be made and linked to it.
            Assert.Contains(UIValidationCode.BankFeedsNewLedgerCreatedAndLinkedToBankFeed, Codes(feeds[1].ValidationResults()));
            feeds[1].Account = feeds[1].BuildLookup<UIAccountLookup, IAccountLookup>(cheque);
            // Picking the cheque account, which the first feed already holds, gives the
            // connected-ledger code.
            Assert.Contains(UIValidationCode.BankFeedsSelectedLedgerConnected, Codes(feeds[1].ValidationResults()));
            // The account is cleared again, so on save the second feed gets a newly made account.
            feeds[1].Account = null;

            // The handler saves every feed in its edited state; the first feed keeps the cheque
            // account.
            manage.SetContainerContents += args => ((IManageBankFeedsContainer)args.Container).BankFeedAccounts = feeds.Select(f => f.BusinessObject).ToList();
            manage.ProcessContainerObject();
            var linked = ((ManageBankFeedsContext)companyFile.GetNewContext(UIViewType.ManageBankFeeds)).GetContainerObject().BankFeedAccounts.ToList();
            Assert.Equal(cheque, linked[0].AccountId);
            // The second feed came back with an account id, the one created for it on save.
            Assert.NotNull(linked[1].AccountId);
            // A feed loaded with a linked account reports SavedAccountValue as true.
            Assert.True(new UIBankFeedAccount(linked[0]).SavedAccountValue);

            // A rule for coffee payments proposes itself for the two coffee lines of the feed.
            var ruleContext = (BankFeedRuleDetailContext)companyFile.GetNewContext(UIViewType.BankFeedRuleDetail);
            var rule = new UIBankFeedRule(ruleContext.GetNewContainerObject().BankFeedRule);
            rule.SetContext(ruleContext);
            rule.Name = "Coffee";
            rule.BankFeedRuleConditionContainsOneOfManyCriteriaValue = "coffee";
            // FirstRuleAllocationAccountLookup fills the single allocation line, so no percentage
            // split is needed.
            rule.FirstRuleAllocationAccountLookup = rule.BuildLookup<UIAccountLookup, IAccountLookup>(AccountId(companyFile, "Purchases"));
            ruleContext.SetContainerContents += args => ((IBankFeedsRuleContainer)args.Container).BankFeedRule = rule.BusinessObject;
            ruleContext.ProcessContainerObject();

            var match = (BankFeedsMatchTransactionContext)companyFile.GetNewContext(UIViewType.BankFeedsMatchTransaction);
            // Each raw feed line is wrapped in a statement line so its MatchStatus can be read;
            // all four start unmatched.
            var statement = match.GetMatchTransactionsByAccountId(new BankFeedsMatchTransactionFilterDTO { AccountId = cheque })
                .BankFeedTransactionLines.Select(l => new UIBankFeedStatementLine(new BankFeedStatementLine { BankTransactionLine = l })).ToList();
            Assert.Equal(4, statement.Count);
            Assert.All(statement, l => Assert.Equal(MatchStatus.Unmatched, l.MatchStatus));
            var proposed = match.GetProposedTransactionsBasedOnRules(cheque, null).ToList();
            Assert.Equal(new[] { 1, 4 }, proposed.Select(p => p.BankFeedTransactionId));
            var coffee = statement.Single(l => l.BankFeedTransactionId == 1);
            // Applying the first proposal to its line marks it matched and carries the 12.50
            // withdrawal across.
            coffee.UpdateRuleInfo(proposed[0]);
            Assert.Equal(MatchStatus.Matched, coffee.MatchStatus);
            Assert.Equal(12.50m, coffee.MatchedWithdrawal);

            match.HideTransactions(new[] { 3 });
            var again = (BankFeedsMatchTransactionContext)companyFile.GetNewContext(UIViewType.BankFeedsMatchTransaction);
            var rent = again.GetMatchTransactionsByAccountId(new BankFeedsMatchTransactionFilterDTO { AccountId = cheque }).BankFeedTransactionLines.Single(l => l.BankFeedTransactionId == 3);
            Assert.Equal(MatchStatus.Hidden, new UIBankFeedStatementLine(new BankFeedStatementLine { BankTransactionLine = rent }).MatchStatus);
        }

        [Fact]
        public void BankRegisterRecordsQuickEntriesAndListsTheAccountWithItsRunningBalance()
        {
            // Shows the bank register's quick receive money and the running balance the register
            // lists.
            var companyFile = Start.SignIn("Register");
            var cheque = AccountId(companyFile, "Cheque Account");
            Enter(companyFile, true, cheque, "Purchases", 150);

            var context = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            // The register container comes with ready-made helper objects; the receive money
            // helper is edited here and RegisterType tells the save which helper to process.
            var receipt = new UIReceiveMoneyHelperObject(context.GetContainerObject().NewReceiveMoneyHelperObject);
            receipt.SetContext(context);
            context.RegisterType = BankRegisterType.ReceiveMoney;
            context.SetContainerContents += args => ((BankRegisterContainer)args.Container).NewReceiveMoneyHelperObject = receipt.BusinessObject;
            UIProcessValidationMessageArgs refused = null;
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };

            // An amount with no account to allocate it to is refused.
            receipt.EventAccountId = cheque;
            receipt.EventAmount = 400;
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            Assert.NotNull(refused);
            // With Sales as the line account the same helper saves through the same handlers.
            receipt.LineAccountId = AccountId(companyFile, "Sales");
            context.ProcessContainerObject();

            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            // GetContainerObject is called on the new register context before
            // UpdateAccountContainerById; each register read in this file does the same.
            register.GetContainerObject();
            var rows = register.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries.Select(s => new UIBankRegisterSummary(s)).ToList();
            // Rows come in entry order: the 150 spend money first, then the 400 receipt.
            Assert.Equal(new decimal?[] { 150, null }, rows.Select(r => r.Withdrawal));
            Assert.Equal(new decimal?[] { null, 400 }, rows.Select(r => r.Deposit));
            // Running balance: 0 − 150 = −150, then −150 + 400 = 250.
            Assert.Equal(new decimal?[] { -150, 250 }, rows.Select(r => r.Balance));
        }

        [Fact]
        public void BankRegisterQuickPurchaseIsSavedAsABillPaidFromTheBankAccount()
        {
            // Shows a quick purchase in the bank register: a bill paid at once from the bank
            // account.
            var companyFile = Start.SignIn("RegisterQuickPurchase");
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies");
            var cheque = AccountId(companyFile, "Cheque Account");
            var purchases = AccountId(companyFile, "Purchases");
            var context = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            var container = context.GetContainerObject();
            var purchase = new UIPurchaseHelperObject(container.NewPurchaseHelperObject);
            purchase.SetContext(context);
            context.RegisterType = BankRegisterType.Purchase;
            // Refusals are declined, so an invalid purchase would throw here instead of being
            // saved.
            context.SetContainerContents += args => ((BankRegisterContainer)args.Container).NewPurchaseHelperObject = purchase.BusinessObject;
            context.ProcessValidationMessages += args => args.Proceed = false;

            // 110 with GST: 100 to purchases and 10 tax, paid in full by cheque 107.
            purchase.Card = (UICard)purchase.BuildLookup<UICardLookup, ICardLookup>(supplier).GetUIEntityFromLookup();
            purchase.EventAccount = Account(context, cheque);
            purchase.LineAccount = Account(context, purchases);
            // Setting LineAccount on the facade writes the id through to the business object's
            // LineAccountId.
            Assert.Equal(purchases, ((ISimpleTransferSingleLineHelperObject)purchase.BusinessObject).LineAccountId);
            // The new purchase and sale rows are dated today.
            Assert.Equal(new[] { System.DateTime.Today, System.DateTime.Today }, new[] { purchase.DateOccurred, new UISaleHelperObject(container.NewSaleHelperObject).DateOccurred });
            purchase.TaxCode = SalesTests.TaxCode(companyFile, context, "GST");
            // 110 with GST splits as 100 to Purchases and 10 of tax; 107 is the cheque number the
            // row shows.
            purchase.EventAmount = 110;
            purchase.EventId = "107";
            context.ProcessContainerObject();

            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            register.GetContainerObject();
            var row = new UIBankRegisterSummary(register.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries.Single());
            // The register row carries the date, the cheque number 107, a 110 withdrawal and the
            // source code as given.
            Assert.Equal((System.DateTime.Today, "107", (decimal?)110, "CD"), (row.DateOccurred, row.EventId, row.Withdrawal, row.Source));
            var bills = (PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister);
            var bill = bills.GetAllPurchaseRegisterSummary(supplier, null, null).PurchaseRegisterSummaries.Single();
            // The bill amounts to 110 and has nothing due, as the purchase was paid in full.
            Assert.Equal((110m, 0m), (bill.Amount, bill.BalanceDue));
            // Only the tax-exclusive 100 reaches Purchases.
            Assert.Equal(100m, Balance(companyFile, purchases));
        }

        [Fact]
        public void BankRegisterQuickSaleIsDepositedIntoTheChosenAccount()
        {
            var companyFile = Start.SignIn("RegisterQuickSale");
            // Shows a quick sale in the bank register, deposited into the chosen account.
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Bloom Florists");
            var cheque = AccountId(companyFile, "Cheque Account");
            var context = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            var sale = new UISaleHelperObject(context.GetContainerObject().NewSaleHelperObject);
            sale.SetContext(context);
            context.RegisterType = BankRegisterType.Sale;
            context.SetContainerContents += args => ((BankRegisterContainer)args.Container).NewSaleHelperObject = sale.BusinessObject;
            context.ProcessValidationMessages += args => args.Proceed = false;

            // The deposit account is picked from the list, as the screen does.
            sale.Card = (UICard)sale.BuildLookup<UICardLookup, ICardLookup>(customer).GetUIEntityFromLookup();
            // The deposit account is a full UI account from the Account helper, not a lookup.
            sale.EventAccount = Account(context, cheque);
            sale.LineAccount = Account(context, AccountId(companyFile, "Sales"));
            sale.EventAmount = 75;
            context.ProcessContainerObject();

            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            register.GetContainerObject();
            var row = new UIBankRegisterSummary(register.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries.Single());
            // The sale lists as a single 75 deposit row in the cheque account.
            Assert.Equal((decimal?)75, row.Deposit);
        }

        /// <summary>
        /// Reads an account's current balance through the reconcile screen; no statement date is
        /// given, only the account id.
        /// </summary>
        private static decimal Balance(IUICompanyFile companyFile, int accountId)
        {
            // A new context per call means the balance reflects everything saved so far.
            var reconcile = (ReconcileAccountsContext)companyFile.GetNewContext(UIViewType.ReconcileAccounts);
            return reconcile.GetAccountDataContainerObject(new ReconcileAccountsFilter { AccountId = accountId }).AccountBalance.CurrentBalance.Value;
        }

        [Fact]
        public void BankDepositTakesTheTickedUndepositedReceiptsIntoTheBankAccount()
        {
            // Shows a receipt waiting in Undeposited Funds moving into the bank through Prepare
            // Bank Deposit, and the deposit's reversal.
            var companyFile = Start.SignIn("Deposit");
            var cheque = AccountId(companyFile, "Cheque Account");
            var undeposited = AccountId(companyFile, "Undeposited Funds");
            // The receipt goes into Undeposited Funds, so it waits to be deposited.
            Enter(companyFile, false, undeposited, "Sales", 220);

            var context = (PrepareBankDepositContext)companyFile.GetNewContext(UIViewType.PrepareBankDeposit);
            var container = context.GetNewContainerObject();
            var waiting = container.PrepareBankDepositSummaries.Select(s => new UIPrepareBankDepositSummary(s)).Single();
            Assert.Equal(220, waiting.Amount.Value);
            // Ticking the summary is not enough; its linked receipt line is added to the deposit's
            // lines by hand.
            waiting.DepositCheckState = true;
            var deposit = container.CashReceiptEvent;
            deposit.Lines.Add(waiting.LinkedCashReceiptLine.BusinessObject);
            context.SetContainerContents += args => ((PrepareBankDepositContainer)args.Container).CashReceiptEvent = deposit;
            UIProcessValidationMessageArgs refused = null;
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };
            // The deposit has no bank account yet, so the save is refused.
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            Assert.NotNull(refused);

            deposit.AccountId = cheque;
            // The deposit line keeps the account it came from, Undeposited Funds, while the
            // deposit itself goes to the cheque account.
            Assert.Equal(undeposited, deposit.Lines.Single().AccountId);
            context.ProcessContainerObject();

            var reloaded = (PrepareBankDepositContext)companyFile.GetNewContext(UIViewType.PrepareBankDeposit);
            // Once deposited, the receipt no longer waits.
            Assert.Empty(reloaded.GetNewContainerObject().PrepareBankDepositSummaries);
            // The 220 has moved: cheque 220, Undeposited Funds 0.
            Assert.Equal(220, Balance(companyFile, cheque));
            Assert.Equal(0, Balance(companyFile, undeposited));

            // Its reversal, the file's second receipt, is a new deposit that takes the money back
            // to undeposited funds, and the receipt waits again.
            var reversing = (PrepareBankDepositContext)companyFile.GetNewContext(UIViewType.PrepareBankDeposit);
            // Event id 2 is the deposit, the file's second receipt. Its reversal is unsaved (id
            // 0), takes the next receipt number 00000003 and carries −220.
            var reversal = reversing.GetReversalContainerObject(2).CashReceiptEvent;
            Assert.Equal((0, "00000003", true, -220m), (reversal.Id, reversal.EventId, reversal.IsReversal, reversal.Lines.Single().Amount.Value));
            reversing.SetContainerContents += args => ((PrepareBankDepositContainer)args.Container).CashReceiptEvent = reversal;
            // Saving the reversal puts the cheque account back to 0 and Undeposited Funds to 220.
            reversing.ProcessContainerObject();
            Assert.Equal(new[] { 0m, 220m }, new[] { cheque, undeposited }.Select(id => Balance(companyFile, id)));
            // The receipt waits again at its 220.
            Assert.Equal(220, ((PrepareBankDepositContext)companyFile.GetNewContext(UIViewType.PrepareBankDeposit)).GetNewContainerObject().PrepareBankDepositSummaries.Single().Amount);
        }

        [Fact]
        public void PrintingChequesNumbersThemAndLeavesOnlyUnprintedOnesToPrint()
        {
            // Builds four cheques from the Cheque Account and some electronic payments, then shows
            // which payments are listed, that the filter validates, and how printing numbers
            // cheques.
            var companyFile = Start.SignIn("Cheques");
            var cheque = AccountId(companyFile, "Cheque Account");
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies");
            Enter(companyFile, true, cheque, "Purchases", 150);
            Enter(companyFile, true, cheque, "Freight Paid", 30, cardId: supplier);
            PurchasesTests.SaveBill(companyFile, supplier, 100m);
            var payBill = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            // The bill of 100 is paid 110, so the applied amount is 110; the figures match a bill
            // with 10 of GST, as in the other facts that use SaveBill.
            PurchasesTests.NewBillPayment(companyFile, payBill, supplier).Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 110m;
            payBill.ProcessContainerObject();
            // 30 h at $30 less 10% deduction and 20% tax: a net pay of 630.00, paid by cheque from the Cheque Account.
            PayRunTests.PayRun(companyFile, PayRunTests.Employee(companyFile, "Nguyen", "nguyen@example.com"), 30m);
            // A payment sent from the Cheque Account in a bank file is no cheque, nor are the payments it pays, waiting or sent.
            var clearing = AccountId(companyFile, "Electronic Clearing Account");
            Enter(companyFile, true, clearing, "Freight Paid", 45);
            // Listed reads the amounts of every cheque for an account, or for all accounts when
            // given null, through a new context so saved changes are seen.
            decimal[] Listed(int? accountId) => ((PrintingChequesContext)companyFile.GetNewContext(UIViewType.PrintingCheques)).GetPrintingChequeSummaries(accountId, null, null, ChequeTypeFilter.All, null, null, false).PrintingChequeSummaries.Select(s => s.Amount).ToArray();
            // Unlisted checks that only the 45 is listed under the clearing account, and that
            // neither the 58.40 electronic payment nor the 60.50 grouped bill payment is listed
            // anywhere.
            void Unlisted()
            {
                Assert.Equal(new[] { 45m }, Listed(clearing));
                Assert.DoesNotContain(Listed(null), a => a == 58.40m || a == 60.50m);
            }
            // The 58.40 spend money is grouped with electronic payments, so it is no cheque even
            // though it is paid from the clearing account.
            Enter(companyFile, true, clearing, "Purchases", 58.40m, electronic: true);
            Unlisted();
            // Sending the waiting payment from the Cheque Account makes a batch payment, which
            // must not be listed as a cheque either.
            SendWaiting(companyFile, cheque);
            PurchasesTests.SaveBill(companyFile, supplier, 55m);
            // A second bill of 55 is paid 60.50 from the clearing account, grouped with electronic
            // payments, and then sent like the first.
            var grouped = PurchasesTests.NewBillPayment(companyFile, payBill = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill), supplier);
            grouped.Account = Account(payBill, clearing);
            grouped.GroupWithElectronicPayments = true;
            grouped.Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 60.50m;
            payBill.ProcessContainerObject();
            Unlisted();
            SendWaiting(companyFile, cheque);
            Unlisted();

            var context = (PrintingChequesContext)companyFile.GetNewContext(UIViewType.PrintingCheques);
            // The filter wants at least one copy, dates in order and a cheque range that is not backwards.
            var filter = new UIPrintChequesFilter();
            filter.SetContext(context);
            // 0 copies, a to date before the from date, and a cheque range from 200 down to 100
            // each break one rule.
            filter.PrintNCopiesOfEach = 0;
            filter.FromDate = System.DateTime.Today;
            filter.ToDate = System.DateTime.Today.AddDays(-1);
            filter.ChequeFromId = "200";
            filter.ChequeToId = "100";
            // Sorting the codes makes the comparison independent of the order the rules ran in.
            Assert.Equal(new[] { UIValidationCode.ProperyValueMustBeGreaterThanZero, UIValidationCode.FromDateCannotBeGreaterThanToDate, UIValidationCode.CheckNoToIsLessThanCheckNoFrom },
                Codes(filter.ValidationResults()).OrderBy(c => c).ToArray());
            filter.PrintNCopiesOfEach = 1;
            filter.ToDate = filter.FromDate;
            // One copy, a single day and the range 200 to 300 leave nothing to report.
            filter.ChequeToId = "300";
            Assert.Empty(filter.ValidationResults());

            // The last argument true here, and false in Listed, changes which summaries come back;
            // with true, reloading after printing leaves only the unprinted one.
            var cheques = context.GetPrintingChequeSummaries(cheque, null, null, ChequeTypeFilter.All, null, null, true).PrintingChequeSummaries.Select(s => new UIPrintingChequesSummary(s)).ToList();
            cheques.ForEach(c => c.SetContext(context));
            // In entry order: the 150 and 30 spend money, the 110 bill payment, and the 630 wage
            // payment.
            Assert.Equal(new[] { 150m, 30m, 110m, 630m }, cheques.Select(c => c.Amount.Value));
            Assert.Equal(new[] { PrintingChequeType.CashPayment, PrintingChequeType.CashPayment, PrintingChequeType.PayBill, PrintingChequeType.PayWageCheque }, cheques.Select(c => c.BusinessObject.ChequeType).ToArray());
            // The first cheque has no card; the next two are paid to the supplier and the wage
            // cheque to the employee.
            Assert.Equal(new[] { "Acme Supplies", "Acme Supplies", "Nguyen" }, cheques.Skip(1).Select(c => c.Payee));
            // Each summary's Id and ChequeNumber are those of the business event beneath it.
            Assert.Equal(cheques.Select(c => (c.Id, c.ChequeNumber)), cheques.Select(c => (c.BusinessObjectBase.Id, c.BusinessObjectBase.EventId)));
            // The wage cheque wraps an employee payment event.
            Assert.IsAssignableFrom<IEmployeePaymentEvent>(cheques[3].BusinessObjectBase);
            // Cheques 2 to 4 are numbered 100, 101 and 102 (99 + i for i = 1 to 3); the first is
            // left as it was.
            for (var i = 1; i < 4; i++)
            {
                cheques[i].ChequeNumber = (99 + i).ToString();
            }
            // ChequeNumberPadded right-aligns the number to eight characters: five spaces, then
            // 100.
            Assert.Equal("     100", cheques[1].ChequeNumberPadded);
            // Only the three renumbered cheques go to the save, so only they are marked printed.
            context.SetContainerContents += args => ((IPrintingChequesContainer)args.Container).PrintingChequeSummaries = cheques.Skip(1).Select(c => c.BusinessObject).ToList();
            context.ProcessContainerObject();

            var reloaded = (PrintingChequesContext)companyFile.GetNewContext(UIViewType.PrintingCheques);
            // Read again with true as the last argument, only the unprinted 150 remains.
            Assert.Equal(150, reloaded.GetPrintingChequeSummaries(cheque, null, null, ChequeTypeFilter.All, null, null, true).PrintingChequeSummaries.Single().Amount);
            // Filtering by cheque numbers 100 to 102 finds the three printed cheques, each flagged
            // as already printed.
            var printed = ((PrintingChequesContext)companyFile.GetNewContext(UIViewType.PrintingCheques)).GetPrintingChequeSummaries(cheque, "100", "102", ChequeTypeFilter.All, null, null, false).PrintingChequeSummaries;
            Assert.Equal(new[] { (PrintingChequeType.CashPayment, true), (PrintingChequeType.PayBill, true), (PrintingChequeType.PayWageCheque, true) }, printed.Select(p => (p.ChequeType, p.ChequeAlreadyPrinted)));
        }

        [Fact]
        public void SpendMoneyAndBillPaymentsFromOneAccountAreNumberedInOneSeriesOfCheques()
        {
            // Shows that spend money, pays, bill payments, bank-file payments and super payments
            // from one account share one cheque series, while each other account has a series of
            // its own.
            var companyFile = Start.SignIn("ChequeNumbers");
            var cheque = AccountId(companyFile, "Cheque Account");
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies");
            PurchasesTests.SaveBill(companyFile, supplier, 100m);
            Enter(companyFile, true, cheque, "Purchases", 150);
            // The pay run's employee carries a 12% superannuation guarantee category, so super
            // owed builds up to pay later from the Cheque Account.
            var pay = PayRunTests.PayRun(companyFile, PayRunTests.Employee(companyFile, "Nguyen", "nguyen@example.com", new[] { PayRunTests.SuperCategory(companyFile, "Superannuation Guarantee", 12m) }), null);
            // The spend money took 00000001, so the pay takes 00000002. The bill was saved first
            // but takes no cheque number.
            Assert.Equal("00000002", ((PayEmployeeContext)companyFile.GetNewContext(UIViewType.PayEmployee)).GetContainerObject(pay).EmployeePaymentEvent.EventId);
            // The bank file's payment and a super payment from the Cheque Account take its next cheques when saved.
            var clearing = AccountId(companyFile, "Electronic Clearing Account");
            // The 20 payment is drawn on the clearing account; sending it from the Cheque Account
            // makes a batch payment that takes cheque 00000003.
            Enter(companyFile, true, clearing, "Purchases", 20, electronic: true);
            SendWaiting(companyFile, cheque);
            var super = (UI.Model.Context.ARLive.PaySuperannuationContext)companyFile.GetNewContext(UIViewType.PaySuperannuation);
            // The super context is given a presenter before its container is requested.
            super.SetPresenter(new StartTests.Presenter(companyFile));
            var owedSuper = super.GetNewContainerObject();
            owedSuper.PaySuperannuationEvent.AccountId = cheque;
            // Every liability owed goes to ToPay; the super payment from the Cheque Account takes
            // 00000004.
            Assert.Empty(PayRunTests.Save(super, c => { c.PaySuperannuationEvent = owedSuper.PaySuperannuationEvent; c.ToPay = owedSuper.Liabilities.ToList(); }));
            var context = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = PurchasesTests.NewBillPayment(companyFile, context, supplier);
            // With four cheques already used, the bill payment is offered 00000005 before it is
            // saved.
            Assert.Equal("00000005", payment.EventId);
            payment.Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 110m;
            context.ProcessContainerObject();

            // Another account's cheques start their own series.
            var savings = AccountsTests.NewAccount(companyFile, AccountType.Asset, "1120", "Savings Account", 0m);
            using (var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney))
            {
                Assert.Equal("00000001", spend.GetNewContainerObject(savings).CashPaymentEvent.EventId);
            }
            var cheques = ((PrintingChequesContext)companyFile.GetNewContext(UIViewType.PrintingCheques)).GetPrintingChequeSummaries(cheque, null, null, ChequeTypeFilter.All, null, null, false).PrintingChequeSummaries;
            // Only the spend money, the pay and the bill payment are listed as cheques; the
            // bank-file payment and the super payment took numbers but are not listed.
            Assert.Equal(new[] { "00000001", "00000002", "00000005" }, cheques.Select(c => new UIPrintingChequesSummary(c).ChequeNumber));

            // A liability payment takes the next cheque of the account it is paid from.
            var liabilities = (PayLiabilitiesContext)companyFile.GetNewContext(UIViewType.PayLiabilities);
            var owed = liabilities.GetNewContainerObject();
            // The liability payment is drawn on the clearing account, whose only earlier payment,
            // the 20 spend money, was 00000001.
            owed.PayLiabilityEvent.AccountId = clearing;
            // SetupAccountPropertiesById reports the account's next number, 00000002, before the
            // save.
            Assert.Equal("00000002", liabilities.SetupAccountPropertiesById(clearing).NextEventId);
            Assert.Empty(PayRunTests.Save(liabilities, c => { c.PayLiabilityEvent = owed.PayLiabilityEvent; c.ToPay = owed.Liabilities.ToList(); }));
            var paid = (PayLiabilitiesContext)companyFile.GetNewContext(UIViewType.PayLiabilities);
            Assert.Equal("00000002", paid.GetContainerObject(liabilities.UpdatedId.Value).PayLiabilityEvent.EventId);
            // The savings account is still at 00000001, as nothing has been paid from it.
            Assert.Equal("00000001", paid.SetupAccountPropertiesById(savings).NextEventId);

            // A supplier's refund is a receipt: it follows a receive money into the Cheque Account on.
            Enter(companyFile, false, cheque, "Sales", 20);
            var refunds = (SettleReturnsAndDebitsContext)companyFile.GetNewContext(UIViewType.SettleReturnsAndDebits);
            // The refund is opened from a bill for −20, saved on the spot, whose id SaveBill
            // returns.
            var refund = new UIReceiveRefundEvent(refunds.GetNewContainerObjectByPurchaseEventId(PurchasesTests.SaveBill(companyFile, supplier, -20m)).ReceiveRefundEvent);
            refund.SetContext(refunds);
            refund.Account = Account(refunds, cheque);
            Assert.Empty(PayRunTests.Save(refunds, c => ((SettleReturnsAndDebitsContainer)c).ReceiveRefundEvent = refund.BusinessObject));
            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            register.GetContainerObject();
            var rows = register.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries;
            // Deposits have their own series: the receive money 00000001, then the refund
            // 00000002.
            Assert.Equal(new[] { "00000001", "00000002" }, rows.Where(s => s.Deposit > 0).Select(s => s.EventIdentifier));
            // Withdrawals sorted by number: spend money 150, pay 798, bank-file payment 20, super
            // 136.80 and bill payment 110, numbered 00000001 to 00000005 with no gap.
            Assert.Equal(new[] { ("00000001", 150m), ("00000002", 798m), ("00000003", 20m), ("00000004", 136.80m), ("00000005", 110m) }, rows.Where(s => s.Withdrawal > 0).Select(s => (s.EventIdentifier, s.Withdrawal.Value)).OrderBy(r => r));
        }

        [Fact]
        public void ElectronicPaymentSendsTheTickedPaymentsOnceAndWritesTheBankFile()
        {
            // Shows ticked payments being sent once from the Cheque Account, the refusals that
            // come first, the bank file that is written, and a reversal of the batch.
            var companyFile = Start.SignIn("Electronic");
            var cheque = AccountId(companyFile, "Cheque Account");
            var clearing = AccountId(companyFile, "Electronic Clearing Account");
            // 80 waits as an electronic spend money from the clearing account; the 30 from the
            // cheque account is a plain spend money.
            Enter(companyFile, true, clearing, "Purchases", 80, electronic: true);
            Enter(companyFile, true, cheque, "Freight Paid", 30);
            // A bill of 55.00 and 5.50 of GST, paid in full from the electronic clearing account.
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies");
            PurchasesTests.SaveBill(companyFile, supplier, 55m);
            var paying = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = new UIPayBillEvent(paying.GetNewPayBillContainerObject(clearing).PayBill);
            payment.SetContext(paying);
            payment.Card = payment.BuildLookup<UICardLookup, ICardLookup>(supplier);
            // Grouped with electronic payments, the 60.50 bill payment waits to be sent as well.
            payment.GroupWithElectronicPayments = true;
            payment.Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 60.50m;
            paying.SetContainerContents += args => ((PayBillContainer)args.Container).PayBill = payment.BusinessObject;
            paying.ProcessValidationMessages += args => args.Proceed = false;
            paying.ProcessContainerObject();
            // Both waiting payments were drawn on the clearing account: −80 − 60.50 = −140.50.
            Assert.Equal(-140.50m, Balance(companyFile, clearing));
            // The cheque account, a bank account, is set up to create bank files.
            using (var accounts = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                // The cheque account is reopened and given the banking details a bank file needs;
                // the bank code and user id reappear in the file's first record.
                var account = AccountsTests.Facade(accounts, new UIAccount(accounts.GetContainerObject(cheque).Account), null);
                account.BankingDetails.CreateBankFile = true;
                account.BankingDetails.BankCode = "CBA";
                account.BankingDetails.CompanyTradingName = "Clearwater Pty Ltd";
                account.BankingDetails.DirectEntryUserId = "301500";
                AccountsTests.Save<IAccountContainer>(accounts, c => ((AccountContainer)c).Account = account.BusinessObject);
            }

            var context = (PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments);
            var container = context.GetNewContainerObject();
            var waiting = container.PrepareElectronicPaymentSummaries.Select(s => new UIPrepareElectronicPaymentSummary(s)).ToList();
            // Waiting payments come in entry order: the 80 spend money, then the 60.50 bill
            // payment.
            Assert.Equal(new[] { 80m, 60.50m }, waiting.Select(w => w.Amount));
            Assert.Equal(("Acme Supplies", "Pay bills"), (waiting[1].Name, waiting[1].PaymentTypeText));
            waiting[0].RemittanceCheckState = true;
            // Both waiting payments are ticked in one call, and every returned line is added to
            // the batch.
            foreach (var line in context.GetNewLinesBySelectedIds(waiting.Select(w => System.Tuple.Create(w.BusinessObject.ElectronicPaymentType, w.BusinessObject.Id, w.CardId, w.Amount)).ToList()).Values)
            {
                container.CashPayment.Lines.Add(line);
            }
            // Saved with no account and no bank file, or with nothing ticked, the service's refusal
            // reaches the screen, no success is told and the payments still wait.
            var successes = 0;
            // Refused tries to save a payment through a fresh screen. It collects the refusals,
            // declines them, expects the HuxleyUIException that follows, and shares the successes
            // counter, so any success would show.
            List<IUIValidationResult> Refused(ICashPaymentEvent payment)
            {
                var refusing = (PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments);
                refusing.GetNewContainerObject();
                var messages = new List<IUIValidationResult>();
                refusing.ProcessValidationMessages += args => { messages.AddRange(args.ValidationMessages); args.Proceed = false; };
                refusing.ProcessContainerSuccess += args => successes++;
                refusing.SetContainerContents += args => ((IPrepareElectronicPaymentsContainer)args.Container).CashPayment = payment;
                Assert.Throws<HuxleyUIException>(() => refusing.ProcessContainerObject());
                return messages;
            }
            var noAccount = Refused(container.CashPayment);
            // With no bank account, both the Account and AccountLookup properties are refused with
            // the Required code, each on the payment facade.
            Assert.Equal(new[] { ("Account", (int)StandIn.RuleCode.Required), ("AccountLookup", (int)StandIn.RuleCode.Required) }, noAccount.Select(m => (m.PropertyName, m.PrimaryCode)));
            Assert.All(noAccount, m => Assert.IsType<UICashPaymentEvent>(m.UIObject));
            // A batch with an account but no lines is refused with the NothingSelected code alone.
            var nothingTicked = ((PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments)).GetNewContainerObject().CashPayment;
            nothingTicked.AccountId = cheque;
            Assert.Equal(new[] { (int)StandIn.RuleCode.NothingSelected }, Refused(nothingTicked).Select(m => m.PrimaryCode));
            Assert.Equal(0, successes);
            // After both refusals, no success was raised and both payments still wait.
            Assert.Equal(2, ((PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments)).GetNewContainerObject().PrepareElectronicPaymentSummaries.Count());
            container.CashPayment.AccountId = cheque;
            // The file is made in the format offered for the account.
            var format = ((IServiceCreator)context).CreateService<IPaymentsService>(false).GetBankFormatOptions(container.CashPayment)
                .Single(f => f.Type == BankFileFormats.CEMTEXDirectCreditPayment);
            // Beside the payment, the handler asks for a bank file in the chosen format's
            // extension.
            context.SetContainerContents += args =>
            {
                ((IPrepareElectronicPaymentsContainer)args.Container).CashPayment = container.CashPayment;
                ((IPrepareElectronicPaymentsContainer)args.Container).FileExtension = format.FileExtension;
                ((IPrepareElectronicPaymentsContainer)args.Container).SaveBankFile = true;
            };
            context.ProcessContainerObject();
            // The payments leave the clearing account for the cheque account. A descriptive record,
            // a detail record of each payment in cents, and the file total.
            Assert.Equal(new[] { 0m, -170.50m }, new[] { clearing, cheque }.Select(id => Balance(companyFile, id)));
            // Records are split on CRLF; each is 120 characters and starts with its kind: one
            // descriptive, one per payment, one total.
            var records = System.Text.Encoding.ASCII.GetString(context.BankFileBuffer).Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            Assert.All(records, r => Assert.Equal(120, r.Length));
            Assert.Equal(new[] { '0', '1', '1', '7' }, records.Select(r => r[0]));
            // The bank code and direct entry user id set on the account appear at offsets 20 and
            // 56 of the descriptive record.
            Assert.Equal("CBA", records[0].Substring(20, 3));
            Assert.Equal("301500", records[0].Substring(56, 6));
            // Amounts are in cents padded to ten digits: 80.00 is 0000008000, 60.50 is 0000006050
            // and the total 140.50 is 0000014050.
            Assert.Equal(new[] { "0000008000", "0000006050", "0000014050" }, records.Skip(1).Select(r => r.Substring(20, 10)));
            // The total record counts the two detail records.
            Assert.Equal("000002", records[3].Substring(74, 6));

            var reloaded = (PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments);
            Assert.Empty(reloaded.GetNewContainerObject().PrepareElectronicPaymentSummaries);

            // Sent in no offered format, a payment is a line of the plain file: date, reference, payee and amount.
            Enter(companyFile, true, clearing, "Purchases", 25, electronic: true);
            var (plain, next, sent) = SendWaiting(companyFile, cheque);
            // The line is the payment date as yyyy-MM-dd, the sent payment's reference, an empty
            // payee field and the amount 25.00.
            Assert.Equal(sent.DateOccurred.ToString("yyyy-MM-dd") + "," + next.EventIdentifier + ",,25.00", System.Text.Encoding.ASCII.GetString(plain.BankFileBuffer).TrimEnd());

            // The first payment (the file's third spend money) reversed: a new payment back into the
            // cheque account, its next cheque, whose file takes both entries back; both wait again.
            var reversing = (PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments);
            // Spend money 3 is the first batch, after the 80 and 30 spend money. Its reversal is
            // new (id 0) and carries both lines negated.
            var reversal = reversing.GetReversalContainerObject(3).CashPayment;
            Assert.Equal((0, true), (reversal.Id, reversal.IsReversal));
            Assert.Equal(new[] { -80m, -60.50m }, reversal.Lines.Select(l => l.Amount.Value));
            reversing.SetContainerContents += args => ((IPrepareElectronicPaymentsContainer)args.Container).CashPayment = reversal;
            reversing.ProcessContainerObject();
            // The reversal writes a plain file whose lines end in the negated amounts.
            Assert.Equal(new[] { "-80.00", "-60.50" }, System.Text.Encoding.ASCII.GetString(reversing.BankFileBuffer).Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split(',').Last()));
            // Clearing goes back to −140.50. Cheque: −170.50 − 25 + 140.50 = −55.
            Assert.Equal(new[] { -140.50m, -55m }, new[] { clearing, cheque }.Select(id => Balance(companyFile, id)));
            // Both reversed payments wait to be sent again.
            Assert.Equal(new[] { 80m, 60.50m }, ((PrepareElectronicPaymentsContext)companyFile.GetNewContext(UIViewType.PrepareElectronicPayments)).GetNewContainerObject().PrepareElectronicPaymentSummaries.Select(w => w.Amount));
            var register = (BankRegisterContext)companyFile.GetNewContext(UIViewType.BankRegister);
            register.GetContainerObject();
            // Cheque series: spend money 1, batch 2, the 25 batch 3, so the reversal is 00000004,
            // a negative withdrawal of 140.50.
            Assert.Equal(("00000004", -140.50m), register.UpdateAccountContainerById(cheque).AccountContainer.BankRegisterSummaries.Where(s => s.Withdrawal < 0).Select(s => (s.EventIdentifier, s.Withdrawal.Value)).Single());
        }

        [Fact]
        public void DepositAdjustmentsRecordTheFeeAndTheAdjustmentAgainstTheirAccounts()
        {
            // Shows bank deposit adjustments: a fee charged to an expense account and an
            // adjustment credited to an income account.
            var companyFile = Start.SignIn("Adjust");
            var cheque = AccountId(companyFile, "Cheque Account");
            var context = (BankDepositAdjustmentsContext)companyFile.GetNewContext(UIViewType.BankDepositAdjustments);
            var adjustments = new UIBankDepositAdjustments(context.GetNewContainerObjectByAccountId(cheque).BankDepositAdjustments);
            adjustments.SetContext(context);
            context.SetContainerContents += args => ((IBankDepositAdjustmentsContainer)args.Container).BankDepositAdjustments = adjustments.BusinessObject;
            UIProcessValidationMessageArgs refused = null;
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };

            // A fee with no expense account to charge it to is refused.
            adjustments.FeeAmount = 5.50m;
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            Assert.Equal("ExpenseAccount", refused.ValidationMessages.Single().PropertyName);

            adjustments.ExpenseAccount = Account(context, AccountId(companyFile, "Purchases"));
            adjustments.IncomeAccount = Account(context, AccountId(companyFile, "Sales"));
            // A fee of 5.50 and an adjustment of 2 leave the cheque account at 2 − 5.50 = −3.50;
            // Purchases bears the fee.
            adjustments.AdjustmentAmount = 2;
            context.ProcessContainerObject();

            Assert.Equal(-3.50m, Balance(companyFile, cheque));
            Assert.Equal(5.50m, Balance(companyFile, AccountId(companyFile, "Purchases")));
        }

        [Fact]
        public void FindTransactionAndLinkExistingSpendMoneyListTheEntriesThatFitTheFilter()
        {
            // Enters four cheque account entries: payments of 150, 30 and 330 with GST, and a 220
            // receipt, for the two finders to search.
            var companyFile = Start.SignIn("Find");
            var cheque = AccountId(companyFile, "Cheque Account");
            Enter(companyFile, true, cheque, "Purchases", 150);
            Enter(companyFile, true, cheque, "Freight Paid", 30);
            Enter(companyFile, false, cheque, "Sales", 220);
            Enter(companyFile, true, cheque, "Purchases", 330, inclusiveTaxCode: "GST");

            var find = (BankFeedsFindTransactionContext)companyFile.GetNewContext(UIViewType.BankFeedsFindTransaction);
            // A feed line of 150.05 paid out today finds the 150.00 payment (within 0.10).
            var filter = new UIBankFeedsFindTransactionFilter();
            // The filter asks for a 150.05 payment today. Only the 150 lies within 0.10 of it; 30,
            // 220 and 330 do not.
            filter.UpdateFilter(cheque, null, 150.05m, System.DateTime.Today, true);
            var found = find.GetUnreconciledJournalTransactions(filter.ConvertToDTO()).JournalLineSummaries.Select(s => new UIBankFeedsFindTransactionJournalLineSummary(s)).ToList();
            Assert.Equal(150m, found.Single().Amount);

            var link = (LinkExistingSpendMoneyContext)companyFile.GetNewContext(UIViewType.LinkExistingSpendMoney);
            // Filtering by account and 30 finds one payment, whose single line is on Freight Paid.
            var payments = link.GetPaymentEvents(new GetPaymentEventsFilter { AccountId = cheque, Amount = 30 }).PaymentEvents.ToList();
            Assert.Equal("Freight Paid", Account(link, payments.Single().Lines.Single().AccountId).AccountName);
            // Linking with no document returns false.
            Assert.False(link.LinkDocument(null));
            // 300 and its 30 GST are listed at the total the filter takes.
            var taxed = ((LinkExistingSpendMoneyContext)companyFile.GetNewContext(UIViewType.LinkExistingSpendMoney)).GetPaymentEvents(new GetPaymentEventsFilter { AccountId = cheque, Amount = 330 }).PaymentEvents.Single();
            Assert.Equal(330m, taxed.Amount.Value);
        }

        [Fact]
        public void TransferTemplateNeedsANameAndKeepsTheTransferToRecordAgain()
        {
            // Shows that a transfer template is refused without a name and then stored with its
            // transfer.
            var companyFile = Start.SignIn("Template");
            var context = (TransferMoneyTemplateContext)companyFile.GetNewContext(UIViewType.TransferMoneyTemplate);
            var container = context.GetNewContainerObject();
            var transfer = new UITransferMoney(container.TransferMoneyEvent);
            transfer.SetContext(context);
            transfer.AccountFrom = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(AccountId(companyFile, "Cheque Account"));
            transfer.AccountTo = transfer.BuildLookup<UIAccountLookup, IAccountLookup>(AccountId(companyFile, "Undeposited Funds"));
            // The name is captured by the handler, so setting it later changes what the next save
            // sends.
            string name = null;
            context.SetContainerContents += args =>
            {
                ((ITransferMoneyTemplateContainer)args.Container).TransferMoneyEvent = transfer.BusinessObject;
                ((ITransferMoneyTemplateContainer)args.Container).TemplateName = name;
            };
            IList<IUIValidationResult> messages = null;
            var saved = 0;
            context.ProcessValidationMessages += args => { messages = args.ValidationMessages; args.Proceed = false; };
            context.ProcessContainerSuccess += args => saved++;
            // With no name the save is refused, and declining the refusal ends in a
            // HuxleyUIException.
            Assert.Throws<HuxleyUIException>(() => context.ProcessContainerObject());
            // Refused on the template as a whole, which is its transfer: no template is stored, so the id loads
            // none with the accounts set, and nothing is reported saved.
            var message = Assert.Single(messages);
            // The single refusal is on the transfer facade itself, with an empty property name.
            Assert.Same(transfer.BusinessObject, ((UITransferMoney)message.UIObject).BusinessObject);
            Assert.Equal(string.Empty, message.PropertyName);
            Assert.Equal(0, saved);
            // Template id 1 loads nothing with Undeposited Funds as its destination, so the
            // refused template was not stored.
            Assert.NotEqual(AccountId(companyFile, "Undeposited Funds"), ((TransferMoneyTemplateContext)companyFile.GetNewContext(UIViewType.TransferMoneyTemplate)).GetContainerObject(1).TransferMoneyEvent.ToAccountId);

            // Naming the template and saving again through the same context stores it once.
            name = "Weekly float";
            context.ProcessContainerObject();
            Assert.Equal(1, saved);
            // Template 1 now holds the name and the transfer's destination account.
            var stored = ((TransferMoneyTemplateContext)companyFile.GetNewContext(UIViewType.TransferMoneyTemplate)).GetContainerObject(1);
            Assert.Equal("Weekly float", stored.TemplateName);
            Assert.Equal(AccountId(companyFile, "Undeposited Funds"), stored.TransferMoneyEvent.ToAccountId);
        }
    }
}
