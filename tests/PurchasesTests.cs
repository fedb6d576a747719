/*
 * Tests the purchase screens: supplier cards are created, then quotes, orders, bills, receipts,
 * payments and debit applications are built and saved, and the results are checked in the purchase
 * register, account balances and item stock. Each test signs into its own company file by a
 * distinct name, so no test sees another's records. The same steps recur throughout. A context
 * comes from GetNewContext and yields a new or stored container. Its business object is wrapped in
 * a UI entity and bound with SetContext, fields are set, and a SetContainerContents handler passes
 * the wrapper's BusinessObject back when ProcessContainerObject saves it. Stored results are read
 * back through a fresh context, so they come from what was saved rather than from the objects
 * still in memory.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.EventArgs;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.FindTransactions;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.Model.Facades;
using VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// The purchase screens: entering quotes, orders and bills, paying and applying to bills,
    /// through their contexts and facades on the stand-in.
    /// </summary>
    public class PurchasesTests
    {
        /// <summary>
        /// Creates a supplier card with the given company name and returns the id that
        /// CardsTests.SaveNewCard hands back.
        /// </summary>
        private static int Supplier(IUICompanyFile companyFile, string name)
        {
            return CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = name);
        }

        /// <summary>
        /// A new bill to the supplier with a line for each amount, taxed at GST.
        /// </summary>
        internal static UIPurchaseEventPayment NewBill(IUICompanyFile companyFile, EnterPurchaseContext context, int supplierId, params decimal[] amounts)
        {
            // The screen is put on the bill form before the new bill container is requested, and
            // the wrapper is then built from that container's PurchaseEvent.
            context.FormType = EnterPurchasesFormType.PurchaseBill;
            var bill = new UIPurchaseEventPayment(context.GetCompositeObjectNewPurchaseBillContainer(null).PurchaseEvent);
            bill.SetContext(context);
            // The supplier is chosen through a card lookup built from its id, not by assigning the
            // id directly.
            bill.Card = bill.BuildLookup<UICardLookup, ICardLookup>(supplierId);
            // With no amounts the loop adds no lines, which gives NewItemBill and the
            // foreign-currency test a bill with only its supplier set, ready for lines of their
            // own.
            foreach (var amount in amounts)
            {
                // The list swaps the blank row it is handed for the line type of the new record.
                bill.Lines.AddNew();
                // After AddNew the new line is the last one in the list, and the cast relies on
                // the bill still being on its default layout rather than the items layout.
                var line = (UIPurchaseEventLine)bill.Lines.Last();
                // companyFile is used only inside this loop, so NewItemBill passes null together
                // with no amounts.
                line.Account = SalesTests.Account(companyFile, context, "Purchases");
                line.Amount = amount;
                line.TaxCode = SalesTests.TaxCode(companyFile, context, "GST");
            }
            return bill;
        }

        [Fact]
        public void BillTotalsAndTaxComeFromItsLinesAndItIsSavedAndLoaded()
        {
            var companyFile = Start.SignIn("Bill");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // Two lines of 100.00 and 50.00, each taxed at 10% GST.
            var bill = NewBill(companyFile, context, supplier, 100m, 50m);

            // Subtotal 100 + 50 = 150, tax 10 + 5 = 15, total 150 + 15 = 165, all worked out on
            // the unsaved bill from its lines.
            Assert.Equal(150m, bill.SubTotal);
            Assert.Equal(15m, bill.TaxTotal);
            Assert.Equal(165m, bill.Amount.Value);

            // Save returns the stored id, and Loaded reads the bill back through a fresh context,
            // so the checks below test the stored record.
            var saved = Loaded(companyFile, Save(context, bill));
            Assert.Equal(supplier, context.SavedCardId);
            Assert.Equal(new[] { 100m, 50m }, saved.Lines.OfType<UIPurchaseEventLine>().Select(l => l.Amount));
            Assert.Equal(165m, saved.Amount.Value);
            // Nothing has been paid yet, so the whole 165.00 is still owed.
            Assert.Equal(165m, saved.BalanceDue);
        }

        /// <summary>
        /// Saves the bill through its screen's context; its id comes back.
        /// </summary>
        internal static int Save(EnterPurchaseContext context, UIPurchaseEventPayment bill)
        {
            // The handler adds to any already on this context, and it reads bill.BusinessObject
            // when the context raises the event, so edits made to the bill before saving are
            // included.
            context.SetContainerContents += args => ((PurchaseBillContainer)args.Container).PurchaseEvent = bill.BusinessObject;
            context.ProcessContainerObject();
            // SavedId is read only after ProcessContainerObject has run on the same context.
            return context.SavedId;
        }

        /// <summary>
        /// Saves a new bill to the supplier with a line for each amount, taxed at GST.
        /// </summary>
        internal static int SaveBill(IUICompanyFile companyFile, int supplierId, params decimal[] amounts)
        {
            // Each bill gets a context of its own, so the handler Save adds is never left on a
            // context used for anything else.
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            return Save(context, NewBill(companyFile, context, supplierId, amounts));
        }

        /// <summary>
        /// A new bill to the supplier on the items layout with a line of the item, as the line
        /// prices it.
        /// </summary>
        internal static UIPurchaseEventPayment NewItemBill(EnterPurchaseContext context, int supplierId, int itemId)
        {
            // No amounts are passed, so NewBill adds no account lines and never uses the null
            // company file.
            var bill = NewBill(null, context, supplierId);
            // Switching to the items layout makes the AddNew below produce an item line, which the
            // cast on the next line relies on.
            bill.EnterPurchasesLayoutType = LayoutType.Items;
            bill.Lines.AddNew();
            var line = (UIPurchaseEventItemLine)bill.Lines.Last();
            // Only the item is chosen; units and price are left as the line sets them from the
            // item.
            line.Item = line.BuildLookup<UIItemLookup, IItemLookup>(itemId);
            return bill;
        }

        /// <summary>
        /// Saves a new bill to the supplier on the items layout, of the units of the item at the
        /// unit price.
        /// </summary>
        internal static int SaveItemBill(IUICompanyFile companyFile, int supplierId, int itemId, decimal units, decimal unitAmount)
        {
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = NewItemBill(context, supplierId, itemId);
            // The item line added by NewItemBill is the last line, and its units and unit price
            // are overwritten with the values passed in.
            var line = (UIPurchaseEventItemLine)bill.Lines.Last();
            line.UnitCount = units;
            line.UnitAmount = unitAmount;
            return Save(context, bill);
        }

        /// <summary>
        /// A new payment to the supplier from the Cheque Account on the pay bills screen, to save
        /// through the context.
        /// </summary>
        internal static UIPayBillEvent NewBillPayment(IUICompanyFile companyFile, PayBillContext context, int supplierId)
        {
            // The payment is drawn on the Cheque Account, found by name.
            var payment = new UIPayBillEvent(context.GetNewPayBillContainerObject(BankingTests.AccountId(companyFile, "Cheque Account")).PayBill);
            payment.SetContext(context);
            payment.Card = payment.BuildLookup<UICardLookup, ICardLookup>(supplierId);
            // The handler is subscribed here, so callers only set amounts and call
            // ProcessContainerObject. It reads payment.BusinessObject when the event is raised, so
            // amounts applied after this call are saved.
            context.SetContainerContents += args => ((PayBillContainer)args.Container).PayBill = payment.BusinessObject;
            return payment;
        }

        /// <summary>
        /// Reads one purchase's row from the unfiltered register. Single throws if the purchase is
        /// not listed or is listed twice.
        /// </summary>
        private static UIPurchaseRegister Registered(IUICompanyFile companyFile, int purchaseId)
        {
            var context = (PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister);
            var summary = context.GetAllPurchaseRegisterSummary(null, null, null).PurchaseRegisterSummaries.Single(s => s.Id == purchaseId);
            var register = new UIPurchaseRegister(summary);
            register.SetContext(context);
            return register;
        }

        [Fact]
        public void PayingABillLowersWhatIsOwedOnItInTheRegister()
        {
            var companyFile = Start.SignIn("PayBill");
            var supplier = Supplier(companyFile, "Acme Supplies");
            // One bill of 100.00 and 50.00 with GST, 165.00 owed.
            var billId = SaveBill(companyFile, supplier, 100m, 50m);
            Assert.Equal(165m, Registered(companyFile, billId).BalanceDue);

            var context = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = NewBillPayment(companyFile, context, supplier);
            // Single requires the supplier to have exactly one open purchase, the bill just saved.
            var line = payment.Lines.OfType<UIPayBillEventLineInput>().Single();
            Assert.Equal(165m, line.TotalOwed);
            line.AppliedAmount = 100m;
            // TotalApplied follows the line's applied amount before anything is saved.
            Assert.Equal(100m, payment.TotalApplied);

            context.ProcessContainerObject();

            // The payment is loaded back by the id the pay bills context kept after saving.
            var saved = context.GetPayBillContainerObjectById(context.SavedPayBillId.Value, null).PayBill;
            Assert.Equal(100m, saved.Amount.Value);
            var register = Registered(companyFile, billId);
            // 165.00 owed less 100.00 paid leaves 65.00, and the 100.00 is shown as the debit
            // amount.
            Assert.Equal(65m, register.BalanceDue);
            Assert.Equal(100m, register.DebitAmount);

            // The supplier's balance follows what is owed on its bills.
            var cards = (CardListContext)companyFile.GetNewContext(UIViewType.CardList);
            Assert.Equal(65m, cards.GetContainerObject().Cards.Single(c => c.Id == supplier).CurrentBalance);

            // Paid in full, the bill is listed again once closed bills are included.
            var closing = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            // Paying the remaining 65.00 brings the bill's balance to zero.
            NewBillPayment(companyFile, closing, supplier).Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 65m;
            closing.ProcessContainerObject();
            var closed = NewBillPayment(companyFile, (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill), supplier);
            // A new payment to the same supplier lists no rows while closed bills are left out.
            Assert.Empty(closed.Lines);
            closed.IncludeClosedLines = true;
            // The bill's register event id shows up as the row's linked purchase number.
            Assert.Equal(new[] { Registered(companyFile, billId).EventId }, closed.Lines.Select(l => l.LinkedPurchaseNumber));
            // Switched on right after the supplier is chosen, before the lines are read, it lists it too.
            var fresh = NewBillPayment(companyFile, (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill), supplier);
            // Here the flag is set before Lines is read at all, which is the other order from the
            // check above, and the closed bill is listed in both cases.
            fresh.IncludeClosedLines = true;
            Assert.Equal(new[] { Registered(companyFile, billId).EventId }, fresh.Lines.Select(l => l.LinkedPurchaseNumber));
        }

        [Fact]
        public void ABillFallsDueByItsSuppliersTermsAndIsAgedFromThen()
        {
            var companyFile = Start.SignIn("BillTerms");
            // The supplier's terms are 30 days after the end of the month, and its new bills take
            // those terms.
            var supplier = SalesTests.CardOnTerms(companyFile, CardType.Supplier, "Acme Supplies", API.ValueObjects.TermsPaymentType.NumberOfDaysAfterEOM, 30);

            // Dated 40 days ago on 30 days after the end of its month, it is not overdue yet.
            var dated = System.DateTime.Today.AddDays(-40);
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = NewBill(companyFile, context, supplier, 100m);
            bill.DateOccurred = dated;
            var saved = Loaded(companyFile, Save(context, bill));
            // Due date is the first of the bill's month, plus one month, plus 29 days. For a bill
            // dated 15 March: 1 March, then 1 April, then 30 April.
            Assert.Equal(new System.DateTime(dated.Year, dated.Month, 1).AddMonths(1).AddDays(29), ((UI.Model.Interfaces.IUIPurchaseTerms)saved).DueDate);
            using (var balances = (BalancesSupplierContext)companyFile.GetNewContext(UIViewType.BalancesSupplier))
            {
                // Only one supplier has one open bill, so Single takes its one aged row. using
                // disposes the context afterwards.
                var aged = balances.GetBalancesSupplierContainer().AgedAnalyses.Single().Transactions.Single();
                // The whole 110.00 (100.00 plus 10.00 GST) sits in Period1 and none in Period3.
                Assert.Equal(110m, aged.Period1);
                Assert.Equal(0m, aged.Period3);
            }
        }

        [Fact]
        public void OrderTotalsComeFromItsLinesAndTheRegisterListsIt()
        {
            var companyFile = Start.SignIn("Order");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // Setting the form type to orders makes the context give out an order container rather
            // than a bill container.
            context.FormType = EnterPurchasesFormType.PurchaseOrder;
            var order = new UIPurchaseOrderPayment(context.GetCompositeObjectNewPurchaseOrderContainer(null).PurchaseOrder);
            order.SetContext(context);
            order.Card = order.BuildLookup<UICardLookup, ICardLookup>(supplier);
            order.Lines.AddNew();
            var line = (UIPurchaseOrderLine)order.Lines.Last();
            line.Account = SalesTests.Account(companyFile, context, "Purchases");
            line.Amount = 200m;
            line.TaxCode = SalesTests.TaxCode(companyFile, context, "GST");
            // One line of 200.00 with 10% GST: 20.00 tax, 220.00 in total.
            Assert.Equal(200m, order.SubTotal);
            Assert.Equal(20m, order.TaxTotal);
            Assert.Equal(220m, order.Amount.Value);

            context.SetContainerContents += args => ((PurchaseOrderContainer)args.Container).PurchaseOrder = order.BusinessObject;
            context.ProcessContainerObject();

            var register = Registered(companyFile, context.SavedId);
            Assert.Equal("Acme Supplies", register.SupplierName);
            Assert.Equal(220m, register.Amount.Value);
            // The register row of the saved order has the Order purchase type.
            Assert.Equal(PurchaseRegisterType.Order, register.BusinessObject.PurchaseType);

            // A deposit paid on the order is taken off what is still to pay on it.
            var pay = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = NewBillPayment(companyFile, pay, supplier);
            // The payment lists the supplier's order as a row of its own, picked out by line type,
            // and 50.00 is applied to it as a deposit.
            payment.Lines.OfType<UIPayBillEventLineInput>().Single(l => l.LineType == PurchaseRegisterType.Order).AppliedAmount = 50m;
            pay.ProcessContainerObject();
            // 220.00 less the 50.00 deposit leaves 170.00 owed on the order.
            Assert.Equal(170m, Registered(companyFile, context.SavedId).BalanceDue);
        }

        [Fact]
        public void QuoteTotalsComeFromItsLinesAndItIsSavedAndLoaded()
        {
            var companyFile = Start.SignIn("Quote");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            context.FormType = EnterPurchasesFormType.PurchaseQuote;
            var quote = new UIPurchaseQuote(context.GetCompositeObjectNewPurchaseQuoteContainer(null).PurchaseQuote);
            quote.SetContext(context);
            quote.Card = quote.BuildLookup<UICardLookup, ICardLookup>(supplier);
            // One line is taxed at GST and one at FRE, so only the first line adds tax.
            foreach (var (amount, code) in new[] { (512.30m, "GST"), (75.25m, "FRE") })
            {
                quote.Lines.AddNew();
                var line = (UIPurchaseQuoteLine)quote.Lines.Last();
                line.Account = SalesTests.Account(companyFile, context, "Purchases");
                line.Amount = amount;
                line.TaxCode = SalesTests.TaxCode(companyFile, context, code);
            }
            // 512.30 + 75.25 = 587.55. GST on 512.30 is 51.23, and the FRE line adds none, so the
            // total is 638.78.
            Assert.Equal(587.55m, quote.SubTotal);
            Assert.Equal(51.23m, quote.TaxTotal);
            Assert.Equal(638.78m, quote.Amount.Value);

            context.SetContainerContents += args => ((PurchaseQuoteContainer)args.Container).PurchaseQuote = quote.BusinessObject;
            context.ProcessContainerObject();

            var reloaded = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            reloaded.FormType = EnterPurchasesFormType.PurchaseQuote;
            // The quote is read back through a fresh context set to the quote form.
            var saved = new UIPurchaseQuote(reloaded.GetPurchaseQuoteContainerById(context.SavedId, false, 0).PurchaseQuote);
            saved.SetContext(reloaded);
            Assert.Equal(new[] { 512.30m, 75.25m }, saved.Lines.OfType<UIPurchaseQuoteLine>().Select(l => l.Amount));
            Assert.Equal(638.78m, saved.Amount.Value);
        }

        [Fact]
        public void ADebitAppliedToABillSettlesBoth()
        {
            var companyFile = Start.SignIn("ApplyDebit");
            var supplier = Supplier(companyFile, "Acme Supplies");
            // A negative bill of -40.00 with GST is saved as a debit of -44.00.
            var debitId = SaveBill(companyFile, supplier, -40m);
            // 176.41 plus GST of 17.64 makes 194.05 owed, the TotalOwed checked below.
            var billId = SaveBill(companyFile, supplier, 176.41m);

            // The screen opens on the debit and lists the open bill; an amount is applied to its row.
            void Apply(decimal amount)
            {
                var context = (ApplyToPurchaseContext)companyFile.GetNewContext(UIViewType.ApplyToPurchase);
                // The apply screen is opened on the debit, and the purchase it belongs to is
                // loaded through the purchase event service by the event's PurchaseEventId.
                var settlement = new UISettlePurchaseReturnEvent(context.GetNewApplyToPurchaseContainerObject(debitId).SettlePurchaseReturnEvent);
                settlement.SetContext(context);
                settlement.LinkedPurchase = context.CreateService<IIntPurchaseEventService>().GetItemById(settlement.BusinessObject.PurchaseEventId.Value);
                // Single requires exactly one open bill to be listed against the debit.
                var line = settlement.Lines.OfType<UISettlePurchaseReturnEventLineInput>().Single();
                Assert.Equal(billId, line.PurchaseId);
                Assert.Equal(194.05m, line.TotalOwed);
                line.AppliedAmount = amount;
                // A new context is created on each call, so this handler is the only one on it.
                context.SetContainerContents += args => ((ApplyToPurchaseContainer)args.Container).SettlePurchaseReturnEvent = settlement.BusinessObject;
                context.ProcessContainerObject();
            }

            // The debit holds 44.00 (40.00 and its tax): applying more is not saved.
            Apply(50m);
            Assert.Equal(194.05m, Registered(companyFile, billId).BalanceDue);
            Apply(44m);
            // 194.05 less 44.00 leaves 150.05 on the bill, and the debit is used up completely.
            Assert.Equal(150.05m, Registered(companyFile, billId).BalanceDue);
            Assert.Equal(0m, Registered(companyFile, debitId).BalanceDue);
        }

        [Fact]
        public void ClosedBillsTickedBeforeADebitsRowsAreReadAreListedAfterTheOpenOnes()
        {
            var companyFile = Start.SignIn("ApplyDebitClosed");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var closedId = SaveBill(companyFile, supplier, 40m);
            var closing = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            // 40.00 plus 4.00 GST is 44.00, so paying 44.00 closes this bill before the open bill
            // and the debit are entered.
            NewBillPayment(companyFile, closing, supplier).Lines.OfType<UIPayBillEventLineInput>().Single().AppliedAmount = 44m;
            closing.ProcessContainerObject();
            var openId = SaveBill(companyFile, supplier, 100m);
            // The -10.00 bill is the debit that the apply screen opens on.
            var debitId = SaveBill(companyFile, supplier, -10m);

            // "Include closed" ticked as the screen opens lists the paid bill after the open one.
            var context = (ApplyToPurchaseContext)companyFile.GetNewContext(UIViewType.ApplyToPurchase);
            var settlement = new UISettlePurchaseReturnEvent(context.GetNewApplyToPurchaseContainerObject(debitId).SettlePurchaseReturnEvent);
            settlement.SetContext(context);
            settlement.LinkedPurchase = context.CreateService<IIntPurchaseEventService>().GetItemById(settlement.BusinessObject.PurchaseEventId.Value);
            // The flag is set before Lines is first read.
            settlement.IncludeClosedLines = true;
            Assert.Equal(new[] { openId, closedId }, settlement.Lines.OfType<UISettlePurchaseReturnEventLineInput>().Select(l => l.PurchaseId));

            // Looking for closed bills before ticking "include closed" lists the paid bill once all the same.
            var looked = new UISettlePurchaseReturnEvent(context.GetNewApplyToPurchaseContainerObject(debitId).SettlePurchaseReturnEvent);
            looked.SetContext(context);
            looked.LinkedPurchase = settlement.LinkedPurchase;
            // HasClosedPurchases is asked before the flag is set on this second settlement.
            Assert.True(looked.HasClosedPurchases());
            looked.IncludeClosedLines = true;
            // Checking for closed bills first still lists the closed bill only once, after the
            // open bill.
            Assert.Equal(new[] { openId, closedId }, looked.Lines.OfType<UISettlePurchaseReturnEventLineInput>().Select(l => l.PurchaseId));
        }

        [Fact]
        public void DebitsAppliedAutomaticallyLowerWhatThePaymentOwes()
        {
            var companyFile = Start.SignIn("AutoApplyDebit");
            var supplier = Supplier(companyFile, "Acme Supplies");
            // A -30.00 debit with GST holds -33.00, and the 100.00 bill owes 110.00.
            var debitId = SaveBill(companyFile, supplier, -30m);
            var billId = SaveBill(companyFile, supplier, 100m);

            // The 33.00 debit goes against the 110.00 bill; once applied there is nothing left to apply.
            var pay = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            // The first call applies the supplier's debit to its bill and returns true. The second
            // finds nothing left to apply and returns false.
            Assert.True(pay.AutoApplyToPurchaseDebit(supplier, System.DateTime.Today));
            Assert.False(pay.AutoApplyToPurchaseDebit(supplier, System.DateTime.Today));
            Assert.Equal(0m, Registered(companyFile, debitId).BalanceDue);

            var payment = NewBillPayment(companyFile, pay, supplier);
            var line = payment.Lines.OfType<UIPayBillEventLineInput>().Single();
            // 110.00 less the 33.00 debit leaves 77.00, both on the payment's line and in the
            // register.
            Assert.Equal(77m, line.BusinessObject.BalanceDue);
            Assert.Equal(77m, Registered(companyFile, billId).BalanceDue);
        }

        [Fact]
        public void HistoricalPurchaseSplitsTheTaxOutOfItsTotalAndIsSaved()
        {
            var companyFile = Start.SignIn("Historical");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (HistoricalPurchaseContext)companyFile.GetNewContext(UIViewType.HistoricalPurchase);
            // The historical purchase screen gets its container without a form type being set.
            var purchase = new UIHistoricalPurchase(context.GetNewContainerObject().PurchaseEvent);
            purchase.SetContext(context);
            purchase.Card = purchase.BuildLookup<UICardLookup, ICardLookup>(supplier);
            purchase.TaxCode = SalesTests.TaxCode(companyFile, context, "GST");
            // The total is entered with tax included, and the tax is split out of it: 110 / 1.1 =
            // 100, leaving 10.00 GST.
            purchase.TotalIncludingTax = 110m;
            Assert.Equal(10m, purchase.TaxTotal);

            context.SetContainerContents += args => ((HistoricalPurchaseContainer)args.Container).PurchaseEvent = purchase.BusinessObject;
            context.ProcessContainerObject();

            var register = (PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister);
            // The register is filtered to this supplier, whose only purchase is the one just
            // saved.
            var billId = register.GetAllPurchaseRegisterSummary(supplier, null, null).PurchaseRegisterSummaries.Single().Id;
            var reloaded = (HistoricalPurchaseContext)companyFile.GetNewContext(UIViewType.HistoricalPurchase);
            var saved = new UIHistoricalPurchase(reloaded.GetContainerObjectById(billId).PurchaseEvent);
            saved.SetContext(reloaded);
            Assert.Equal(110m, saved.TotalIncludingTax);
            Assert.Equal(110m, Registered(companyFile, billId).BalanceDue);
        }

        [Fact]
        public void HistoricalPurchaseWithItsTaxCodeClearedSavesItsWholeTotalUntaxed()
        {
            var companyFile = Start.SignIn("HistoricalUntaxed");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (HistoricalPurchaseContext)companyFile.GetNewContext(UIViewType.HistoricalPurchase);
            var purchase = new UIHistoricalPurchase(context.GetNewContainerObject().PurchaseEvent);
            purchase.SetContext(context);
            purchase.Card = purchase.BuildLookup<UICardLookup, ICardLookup>(supplier);
            purchase.TaxCode = SalesTests.TaxCode(companyFile, context, "GST");
            purchase.TotalIncludingTax = 110m;
            // The tax code is cleared after the total has been entered, so the whole 110.00
            // becomes the amount, with no tax.
            purchase.TaxCode = null;
            Assert.Equal((110m, 0m), (purchase.Amount.Value, purchase.TaxTotal));

            context.SetContainerContents += args => ((HistoricalPurchaseContainer)args.Container).PurchaseEvent = purchase.BusinessObject;
            context.ProcessContainerObject();

            var register = (PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister);
            var billId = register.GetAllPurchaseRegisterSummary(supplier, null, null).PurchaseRegisterSummaries.Single().Id;
            var reloaded = (HistoricalPurchaseContext)companyFile.GetNewContext(UIViewType.HistoricalPurchase);
            var saved = new UIHistoricalPurchase(reloaded.GetContainerObjectById(billId).PurchaseEvent);
            saved.SetContext(reloaded);
            // Both the reloaded total and its zero tax are checked, so the cleared code is seen to
            // be stored.
            Assert.Equal((110m, 0m), (saved.TotalIncludingTax, saved.TaxTotal));
            Assert.Equal(110m, Registered(companyFile, billId).BalanceDue);
        }

        [Fact]
        public void PrintPurchasesListsTheSuppliersOpenPurchases()
        {
            var companyFile = Start.SignIn("PrintPurchases");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var other = Supplier(companyFile, "Other Supplies");
            var billId = SaveBill(companyFile, supplier, 100m);
            // A second supplier's bill is saved so the supplier filter has something to leave out.
            SaveBill(companyFile, other, 40m);

            var context = (PrintPurchasesContext)companyFile.GetNewContext(UIViewType.PrintPurchases);
            var filter = new UIPrintPurchasesFilter();
            filter.SetContext(context);
            // The filter takes a UICard, so the lookup is turned into its UI entity and cast.
            filter.Card = (UICard)filter.BuildLookup<UICardLookup, ICardLookup>(supplier).GetUIEntityFromLookup();
            // The filter is converted to a DTO for the query, and Single requires only the first
            // supplier's bill to be listed.
            var printed = context.GetPrintPurchasesContainer(filter.ConvertToNewDto(), null).PrintPurchasesSummaries.Select(s => new UIPrintPurchasesSummary(s)).Single();
            Assert.Equal(billId, printed.Id);
            Assert.Equal("Acme Supplies", printed.Supplier);
            // 100.00 plus 10.00 GST.
            Assert.Equal(110m, printed.Amount);
        }

        [Fact]
        public void PurchaseAndPaymentRulesRefuseWhatCannotBeSaved()
        {
            var companyFile = Start.SignIn("PurchaseRules");
            var supplier = Supplier(companyFile, "Acme Supplies");

            // A bill needs a supplier.
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = NewBill(companyFile, context, supplier, 100m);
            // The supplier is cleared after the bill has been built with one.
            bill.Card = null;
            context.SetContainerContents += args => ((PurchaseBillContainer)args.Container).PurchaseEvent = bill.BusinessObject;
            UIProcessValidationMessageArgs refused = null;
            // The handler records the validation arguments and sets Proceed to false, so saving
            // stops, and ProcessContainerObject then throws.
            context.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };
            Assert.ThrowsAny<System.Exception>(() => context.ProcessContainerObject());
            // The refusal names the Card property.
            Assert.Contains("Card", refused.ValidationMessages.Select(m => m.PropertyName));

            // A payment applies no more to a bill than is owed on it.
            var billId = SaveBill(companyFile, supplier, 100m);
            var pay = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = NewBillPayment(companyFile, pay, supplier);
            // 120.00 is more than the 110.00 owed on the bill.
            payment.Lines.OfType<UIPayBillEventLineInput>().Single(l => l.PurchaseId == billId).AppliedAmount = 120m;
            // refused is reset so the check below reads only the arguments raised by the payment.
            refused = null;
            pay.ProcessValidationMessages += args => { refused = args; args.Proceed = false; };
            Assert.ThrowsAny<System.Exception>(() => pay.ProcessContainerObject());
            Assert.Contains("AppliedAmountMutable", refused.ValidationMessages.Select(m => m.PropertyName));
            // The refused payment leaves the bill's balance at 110.00.
            Assert.Equal(110m, Registered(companyFile, billId).BalanceDue);
        }

        /// <summary>
        /// Receives units of each item line of the stored order, as the receive items screen does.
        /// </summary>
        private static void Receive(IUICompanyFile companyFile, int orderId, params decimal[] units)
        {
            var receiving = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // The form type is set to ReceiveItems before the receipt container for the order is
            // loaded.
            receiving.FormType = EnterPurchasesFormType.ReceiveItems;
            var container = receiving.GetReceiveItemsContainerById(orderId);
            // The wrapper is built on the stored order and given the container's receive event,
            // whose lines supply the ReceiveItemEventLine values sent back below.
            var receive = new UIPurchaseOrderReceiveItemEvent(container.PurchaseOrder) { ReceiveItemEvent = container.ReceiveItemEvent };
            receive.SetContext(receiving);
            var lines = receive.Lines.OfType<UIPurchaseOrderReceiveItemEventLine>().ToList();
            // Units are set by position in the order's lines. Fewer units than lines leaves the
            // later lines unchanged, and more units than lines throws from the list indexer.
            for (var index = 0; index < units.Length; index++)
            {
                lines[index].ReceiveUnitCount = units[index];
            }
            // Both the order and the new receipt lines must be put in the container for the
            // receipt to be saved.
            receiving.SetContainerContents += args =>
            {
                var received = (ReceiveItemsContainer)args.Container;
                received.PurchaseOrder = receive.BusinessObject;
                received.NewReceiveItemEventLines = lines.Select(l => l.ReceiveItemEventLine).ToList();
            };
            receiving.ProcessContainerObject();
        }

        [Fact]
        public void ItemsReceivedOnAnOrderComeIntoStockAndTheOrderBecomesABill()
        {
            var companyFile = Start.SignIn("ReceiveItems");
            var supplier = Supplier(companyFile, "Acme Supplies");
            // Each item is stocked with an opening quantity and cost: 40 mugs at 4.80 and 60 jars
            // at 2.10.
            var mug = SalesTests.StockedItem(companyFile, "MUG-12", 14.50m, "GST", 40m, 4.80m);
            var jar = SalesTests.StockedItem(companyFile, "JAR-03", 7.25m, "FRE", 60m, 2.10m);
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            context.FormType = EnterPurchasesFormType.PurchaseOrder;
            var order = new UIPurchaseOrderPayment(context.GetCompositeObjectNewPurchaseOrderContainer(null).PurchaseOrder);
            order.SetContext(context);
            order.Card = order.BuildLookup<UICardLookup, ICardLookup>(supplier);
            // The items layout is set on the line list itself before lines are added, so each
            // AddNew gives an item line.
            order.Lines.LayoutType = LayoutType.Items;
            foreach (var (itemId, units, price) in new[] { (mug, 24m, 5.20m), (jar, 36m, 2.40m) })
            {
                order.Lines.AddNew();
                var ordered = (UIPurchaseOrderItemLine)order.Lines.Last();
                ordered.Item = ordered.BuildLookup<UIItemLookup, IItemLookup>(itemId);
                ordered.UnitCount = units;
                ordered.UnitAmount = price;
            }
            // 24 x 5.20 = 124.80 with 12.48 GST, 36 x 2.40 = 86.40 free of tax.
            Assert.Equal(223.68m, order.Amount.Value);
            context.SetContainerContents += args => ((PurchaseOrderContainer)args.Container).PurchaseOrder = order.BusinessObject;
            context.ProcessContainerObject();
            // The order's id is kept because every receipt and the conversion below look the order
            // up by it.
            var orderId = context.SavedId;

            // Received in two lots; the second receipt sees what the first one stored.
            Receive(companyFile, orderId, 10m, 36m);
            // Only one unit count is passed, so only the first line (the mugs) gets 14 more,
            // completing its 24.
            Receive(companyFile, orderId, 14m);
            // Mugs 40 + 10 + 14 = 64 and jars 60 + 36 = 96.
            Assert.Equal(64d, InventoryTests.LoadItem(companyFile, mug).OnHand);
            Assert.Equal(96d, InventoryTests.LoadItem(companyFile, jar).OnHand);
            // Inventory 40 x 4.80 + 60 x 2.10 in, then 24 x 5.20 + 36 x 2.40 received, owed as
            // item receipts until billed: 318.00 + 211.20.
            var received = CrossPartTests.BalancesTheJournalRowsNetTo(companyFile);
            // 318.00 + 211.20 = 529.20 in 1-1400, while 2-1510 stays at zero until the order is
            // billed.
            Assert.Equal(new[] { 529.20m, 211.20m, 0m }, new[] { "1-1400", "2-1520", "2-1510" }.Select(k => received[k]));
            // The journal shows each receipt's lines (the mugs and jars, then the mugs) under the order's number.
            using (var journal = (TransactionJournalContext)companyFile.GetNewContext(UIViewType.TransactionJournal))
            {
                // Only rows posted to 2-1520 are kept: one row per received line across the two
                // receipts.
                var rows = journal.GetTransactionsByAccount(null, null, null, null, null, null, null, null, null, default(Period13Options)).Transactions.Where(r => r.Account == "2-1520");
                Assert.Equal(new[] { order.EventId, order.EventId, order.EventId }, rows.Select(r => new UIFindTransactionDebitCreditSummary(r).ID));
            }

            // The order made into a bill owes the order's total and brings in no more stock.
            var converting = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            converting.FormType = EnterPurchasesFormType.PurchaseOrder;
            var toConvert = new UIPurchaseOrderPayment(converting.GetPurchaseOrderContainerById(orderId, false, 0).PurchaseOrder);
            toConvert.SetContext(converting);
            // IsConverted set on the stored order turns it into a bill when it is saved.
            toConvert.IsConverted = true;
            converting.SetContainerContents += args => ((PurchaseOrderContainer)args.Container).PurchaseOrder = toConvert.BusinessObject;
            converting.ProcessContainerObject();
            var billRow = Registered(companyFile, converting.SavedId);
            Assert.Equal(PurchaseRegisterType.Bill, billRow.BusinessObject.PurchaseType);
            Assert.Equal(223.68m, billRow.BalanceDue);
            using (var register = (PurchaseRegisterContext)companyFile.GetNewContext(UIViewType.PurchaseRegister))
            {
                // No register row of the Order type is left once the order has been converted.
                Assert.DoesNotContain(register.GetAllPurchaseRegisterSummary(null, null, null).PurchaseRegisterSummaries, s => s.PurchaseType == PurchaseRegisterType.Order);
            }
            var loaded = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = new UIPurchaseEventPayment(loaded.GetPurchaseBillContainerById(converting.SavedId, false, false, 0).PurchaseEvent);
            bill.SetContext(loaded);
            // The new bill records the order it came from.
            Assert.Equal(orderId, bill.SourcePurchaseOrderId);
            // Converting moves no stock, so the mugs stay at 64.
            Assert.Equal(64d, InventoryTests.LoadItem(companyFile, mug).OnHand);
            // The bill takes over what was received: the creditors owe 223.68 with 12.48 GST paid.
            var converted = CrossPartTests.BalancesTheJournalRowsNetTo(companyFile);
            // 2-1520 returns to zero, 2-1510 takes the 223.68 total, and 1-1330 takes the 12.48
            // GST.
            Assert.Equal(new[] { 529.20m, 0m, 223.68m, 12.48m }, new[] { "1-1400", "2-1520", "2-1510", "1-1330" }.Select(k => converted[k]));

            // A bill of items not on an order brings them in at its net amount: 10 x 5.00.
            SaveItemBill(companyFile, supplier, mug, 10m, 5.00m);
            var mugItem = InventoryTests.LoadItem(companyFile, mug);
            Assert.Equal(74d, mugItem.OnHand);
            // 40 x 4.80 + 24 x 5.20 + 10 x 5.00 = 192.00 + 124.80 + 50.00.
            Assert.Equal(string.Format("{0:c2}", 366.80m), mugItem.CurrentValue);
        }

        [Fact]
        public void ABillsReversalTakesBackItsItemsAndClosesBoth()
        {
            var companyFile = Start.SignIn("BillReversal");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var mug = SalesTests.StockedItem(companyFile, "MUG-12", 14.50m, "GST", 40m, 4.80m);
            // 10 mugs at 5.00 with GST: 55.00 owed, and stock rises from 40 to 50.
            var billId = SaveItemBill(companyFile, supplier, mug, 10m, 5.00m);
            Assert.Equal(55m, Registered(companyFile, billId).BalanceDue);
            Assert.Equal(50d, InventoryTests.LoadItem(companyFile, mug).OnHand);

            // 10 x 5.00 with 5.00 GST reverses to -10 units, -55.00.
            var reversing = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            reversing.FormType = EnterPurchasesFormType.PurchaseBill;
            // The first true flag loads the bill as a reversal, as IsReversal confirms below, with
            // its quantities and amounts negated.
            var reversal = new UIPurchaseEventPayment(reversing.GetPurchaseBillContainerById(billId, true, false, 0).PurchaseEvent);
            reversal.SetContext(reversing);
            Assert.True(reversal.IsReversal);
            Assert.Equal(-10m, reversal.Lines.OfType<UIPurchaseEventItemLine>().Single().UnitCount);
            Assert.Equal(-55m, reversal.Amount.Value);
            Save(reversing, reversal);

            // Saving the reversal closes the original bill and leaves nothing owed on the
            // reversal.
            Assert.Equal(PurchaseRegisterStatus.Closed, Registered(companyFile, billId).BusinessObject.Status);
            Assert.Equal(0m, Registered(companyFile, reversing.SavedId).BalanceDue);
            var mugItem = InventoryTests.LoadItem(companyFile, mug);
            Assert.Equal(40d, mugItem.OnHand);
            // Stock goes back to the opening 40 mugs at 4.80, which is 192.00.
            Assert.Equal(string.Format("{0:c2}", 192.00m), mugItem.CurrentValue);
        }

        /// <summary>
        /// The bill as a new context loads it.
        /// </summary>
        internal static UIPurchaseEventPayment Loaded(IUICompanyFile companyFile, int billId)
        {
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // The false flags load the bill as it was stored, not as a reversal.
            var bill = new UIPurchaseEventPayment(context.GetPurchaseBillContainerById(billId, false, false, 0).PurchaseEvent);
            bill.SetContext(context);
            return bill;
        }

        [Fact]
        public void AForeignBillShowsItsTotalsInItsCurrency()
        {
            var companyFile = Start.SignIn("ForeignBill");
            var supplier = Supplier(companyFile, "Acme Supplies");
            var context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            var bill = NewBill(companyFile, context, supplier);
            bill.ForeignCurrencyId = SalesTests.CurrencyId(companyFile, "USD");
            // The rate is foreign units per local unit, so the local amount is the foreign amount
            // divided by it. For example 307.84 / 0.64 = 481.00.
            bill.CurrencyExchangeRate = 0.64m;
            bill.Lines.AddNew();
            var line = (UIPurchaseEventLine)bill.Lines.Last();
            line.Account = SalesTests.Account(companyFile, context, "Purchases");
            // The amount is entered in USD, and the local amount is worked out from it.
            line.AmountForeign = 279.85m;
            line.TaxCode = SalesTests.TaxCode(companyFile, context, "GST");

            // 279.85 USD with 27.99 GST is 307.84 USD; at 0.64 to the dollar 437.27 with 43.73 GST.
            Assert.Equal(307.84m, bill.AmountForeign);
            Assert.Equal(307.84m, bill.BalanceDueForeign);
            // 437.27 + 43.73 = 481.00.
            Assert.Equal(481.00m, bill.Amount.Value);
            Save(context, bill);

            var saved = Loaded(companyFile, context.SavedId);
            Assert.Equal("USD", saved.ForeignCurrencyCode);
            Assert.Equal(307.84m, saved.AmountForeign);
            Assert.Equal(307.84m, saved.BalanceDueForeign);
            Assert.Equal(481.00m, saved.Amount.Value);

            // A payment in USD lists the bill at what it owes in USD; 100.00 USD (156.25 here)
            // applied to it leaves 207.84 USD owing.
            var paying = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
            var payment = NewBillPayment(companyFile, paying, supplier);
            payment.ForeignCurrencyId = bill.ForeignCurrencyId;
            // The payment is in the same currency and at the same rate as the bill.
            payment.CurrencyExchangeRate = 0.64m;
            var paid = payment.Lines.OfType<UIPayBillEventLineInput>().Single();
            Assert.Equal(307.84m, paid.TotalOwedForeign);
            Assert.Equal(481.00m, paid.TotalOwed);
            // 100.00 USD / 0.64 = 156.25 applied in local currency.
            paid.AppliedAmountForeign = 100.00m;
            Assert.Equal(156.25m, paid.AppliedAmount);
            paying.ProcessContainerObject();
            Assert.Equal(207.84m, Loaded(companyFile, context.SavedId).BalanceDueForeign);
            // The register lists it as foreign, with its USD figures.
            var row = Registered(companyFile, context.SavedId);
            Assert.Equal((true, 307.84m, "USD", 207.84m), (row.IsForeignPurchase, row.AmountForeign, row.ForeignCurrencyCode, row.AmountDueForeign));
            // A new payment reads the reduced USD balance from the stored bill.
            var next = NewBillPayment(companyFile, (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill), supplier);
            Assert.Equal(207.84m, next.Lines.OfType<UIPayBillEventLineInput>().Single().TotalOwedForeign);

            // Its reversal owes -307.84 USD, tax included; saved, it takes the 207.84 USD still
            // owed, which closes the bill, and keeps the 100.00 USD paid as a debit (-156.25 here).
            var reversing = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            reversing.FormType = EnterPurchasesFormType.PurchaseBill;
            // The first true flag loads the foreign bill as its reversal.
            var reversal = new UIPurchaseEventPayment(reversing.GetPurchaseBillContainerById(context.SavedId, true, false, 0).PurchaseEvent);
            reversal.SetContext(reversing);
            Assert.Equal(-307.84m, reversal.BalanceDueForeign);
            Save(reversing, reversal);
            Assert.Equal(0m, Loaded(companyFile, context.SavedId).BalanceDueForeign);
            var reversed = Loaded(companyFile, reversing.SavedId);
            Assert.Equal(-100.00m, reversed.BalanceDueForeign);
            // The reversal's leftover balance is the USD already paid, at the bill's rate: -100.00
            // / 0.64 = -156.25.
            Assert.Equal(-156.25m, reversed.BalanceDue);

            // 200.00 USD at 0.64 (312.50 here) paid in full at 0.80 (250.00) closes in both
            // currencies: Trade Creditors takes its 312.50, the bank 250.00 and the gain/loss
            // account the 62.50 gained.
            void UsdBill(decimal amount, decimal rate)
            {
                // These local functions assign to the test's own context, bill, line, paying and
                // payment, so after each call those variables refer to the latest bill or payment.
                context = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
                bill = NewBill(companyFile, context, supplier);
                bill.ForeignCurrencyId = SalesTests.CurrencyId(companyFile, "USD");
                bill.CurrencyExchangeRate = rate;
                bill.Lines.AddNew();
                line = (UIPurchaseEventLine)bill.Lines.Last();
                line.Account = SalesTests.Account(companyFile, context, "Purchases");
                line.AmountForeign = amount;
                // FRE keeps the bill free of tax, so its total is exactly the USD amount entered.
                line.TaxCode = SalesTests.TaxCode(companyFile, context, "FRE");
                Save(context, bill);
            }
            void PayUsd(decimal owed, decimal amount)
            {
                paying = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
                payment = NewBillPayment(companyFile, paying, supplier);
                payment.ForeignCurrencyId = bill.ForeignCurrencyId;
                // Payments are always made at 0.80, which differs from the 0.64 of the first bill,
                // so a currency gain or loss arises.
                payment.CurrencyExchangeRate = 0.80m;
                // The row is picked by its exact USD balance, which skips the supplier's other
                // purchases.
                payment.Lines.OfType<UIPayBillEventLineInput>().Single(l => l.TotalOwedForeign == owed).AppliedAmountForeign = amount;
                paying.ProcessContainerObject();
            }
            UsdBill(200.00m, 0.64m);
            var accounts = new[] { "Trade Creditors", "Cheque Account", "Currency Gains/Losses" }.Select(a => BankingTests.AccountId(companyFile, a)).ToArray();
            var before = AccountsTests.Balances(companyFile, accounts);
            PayUsd(200.00m, 200.00m);
            // 200 / 0.64 = 312.50 leaves Trade Creditors, 200 / 0.80 = 250.00 leaves the bank, and
            // the 62.50 difference goes to Currency Gains/Losses.
            Assert.Equal(new[] { -312.50m, -250.00m, -62.50m }, AccountsTests.Balances(companyFile, accounts).Zip(before, (after, was) => after - was));
            row = Registered(companyFile, context.SavedId);
            // The bill owes nothing in either currency, and its row records the -62.50 gain or
            // loss.
            Assert.Equal((0m, 0m, -62.50m), (row.BalanceDue, row.AmountDueForeign, row.GainLossAmount));
            // Its reversal reopens the bill at 200.00 USD, 312.50 here: Trade Creditors +312.50,
            // the bank +250.00 and the gain/loss account +62.50.
            var after = AccountsTests.Balances(companyFile, accounts);
            // The reversal is loaded from the payment's id, saved through the same handler
            // pattern, and paying is reassigned in the process.
            void Reverse(int paymentId)
            {
                paying = (PayBillContext)companyFile.GetNewContext(UIViewType.PayBill);
                payment = new UIPayBillEvent(paying.GetReversalContainerObjectById(paymentId).PayBill);
                payment.SetContext(paying);
                paying.SetContainerContents += args => ((PayBillContainer)args.Container).PayBill = payment.BusinessObject;
                paying.ProcessContainerObject();
            }
            // The argument is evaluated before Reverse reassigns paying, so it is the id of the
            // payment made by PayUsd.
            Reverse(paying.SavedPayBillId.Value);
            Assert.Equal((200.00m, 312.50m), (Loaded(companyFile, context.SavedId).BalanceDueForeign, Loaded(companyFile, context.SavedId).BalanceDue));
            Assert.Equal(new[] { 312.50m, 250.00m, 62.50m }, AccountsTests.Balances(companyFile, accounts).Zip(after, (now, was) => now - was));

            // 200.04 USD at 0.80 (250.05 here) paid 100.02 USD at 0.80 twice (125.03, then the
            // 125.02 still owed and 0.01 lost) and both payments reversed, latest first, owes
            // 200.04 USD, 250.05 again, with the accounts where they stood.
            UsdBill(200.04m, 0.80m);
            before = AccountsTests.Balances(companyFile, accounts);
            // The first 100.02 USD at 0.80 is 125.025, rounded to 125.03.
            PayUsd(200.04m, 100.02m);
            // The first payment's id is kept, because the second payment overwrites paying.
            var first = paying.SavedPayBillId.Value;
            PayUsd(100.02m, 100.02m);
            // The second payment is 125.03 at the bank but clears only the 125.02 still owed, so
            // the bank pays 250.06 against 250.05 and the 0.01 goes to gains or losses.
            Assert.Equal(new[] { -250.05m, -250.06m, 0.01m }, AccountsTests.Balances(companyFile, accounts).Zip(before, (now, was) => now - was));
            // The second payment is reversed first, then the first one.
            Reverse(paying.SavedPayBillId.Value);
            Reverse(first);
            Assert.Equal((200.04m, 250.05m), (Loaded(companyFile, context.SavedId).BalanceDueForeign, Loaded(companyFile, context.SavedId).BalanceDue));
            // After both reversals every account is back at its balance from before the payments.
            Assert.Equal(before, AccountsTests.Balances(companyFile, accounts));
        }

        [Fact]
        public void EasySetupAndLinkingADocumentOpenOnTheStoredPurchases()
        {
            var companyFile = Start.SignIn("LinkBill");
            // One bill is saved, so the screens opened below have a stored purchase to show.
            var billId = SaveBill(companyFile, Supplier(companyFile, "Acme Supplies"), 100m);

            var esa = (ESAPurchaseContext)companyFile.GetNewContext(UIViewType.ESAPurchase);
            // The easy setup screen's container starts with no company preference rules.
            Assert.Empty(esa.GetEsaContainerObject().CompanyPreferenceRules);

            var link = (LinkExistingBillContext)companyFile.GetNewContext(UIViewType.LinkExistingBill);
            // GetPurchaseEvents with a null argument lists only the one stored bill.
            Assert.Equal(new[] { billId }, link.GetPurchaseEvents(null).PurchaseEvents.Select(b => b.Id));
            // Passing null to LinkDocument returns false.
            Assert.False(link.LinkDocument(null));
        }
    }
}
