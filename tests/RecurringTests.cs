/*
 * Tests recurring transactions from saving a schedule to recording it. A template is projected
 * from an entry built on its own screen and saved with a schedule through the schedule context. It
 * is then read back through the recurring transactions list, the to-do list, a copy screen, or the
 * entry screens that make a transaction from a schedule's action. SaveRecurringJournal and
 * SaveRecurring share the save sequence: set the entity type, take a new container, let the caller
 * edit the schedule, then fill the container in a Save callback. List opens a new list context on
 * each call, so each read shows what was stored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.EventArgs;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions;
using Xunit;
using Record = VALNEVIK.Huxley.StandIn.Record;
using static VALNEVIK.Huxley.Tests.AccountsTests;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Accounts, Facade and Save come from AccountsTests through the static import.
    /// </summary>
    public class RecurringTests
    {
        /// <summary>
        /// Saves a general journal entry as a recurring transaction through the schedule screen:
        /// the journal's lines become the template, the schedule facade edits the schedule, and
        /// <paramref name="watch"/> may follow the save on the context.
        /// </summary>
        private static int SaveRecurringJournal(IUICompanyFile companyFile, string name, DateTime due, Action<UIRecurringTransactionScheduleGeneralAccountingEvent> edit = null,
            decimal debit = 500m, decimal credit = 500m, Action<RecurringTransactionScheduleContext> watch = null)
        {
            // Single throws unless exactly one account has this identifier. The other account is
            // the first non-header one that is not the cheque account, and it takes the debit.
            var cheque = Accounts(companyFile).Single(a => a.Identifier == "1-1110");
            var other = Accounts(companyFile).First(a => a.Id != cheque.Id && !a.IsHeader);
            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                // The entity type is set before GetNewContainerObject because it decides the
                // container's kind; for UICashPaymentEvent the container is a
                // CashPaymentTemplateContainer.
                context.EntityType = typeof(UIGeneralAccountingEvent);
                var container = context.GetNewContainerObject();
                var template = (IGeneralAccountingEventTemplate)container.Template;
                // This memo is what the recorded journal shows later as "Monthly rent".
                Record.Set(template, "Memo", "Monthly rent");
                // The journal screen is used only to build lines through its facade. The journal
                // is never saved; its lines are projected into the template below.
                var entry = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents);
                var journal = Facade(entry, new UIGeneralAccountingEvent(entry.GetNewContainerObject().GeneralAccountingEvent), null);
                // Each AddNew line gets its account before its amount is set. Index 0 holds the
                // debit on the other account and index 1 the credit on cheque, 500 each by
                // default.
                journal.Lines.AddNew().Account = Facade(entry, new UIAccount(other), null);
                journal.Lines[0].Debit = debit;
                journal.Lines.AddNew().Account = Facade(entry, new UIAccount(cheque), null);
                journal.Lines[1].Credit = credit;
                // Each journal line is projected onto a template line, so the template holds two
                // lines, as the reload check expects.
                foreach (var line in journal.BusinessObject.Lines)
                {
                    template.Lines.Add(Record.Project<IGeneralAccountingEventLineTemplate>(line));
                }

                // The schedule facade starts empty and is given the new container. Edits made
                // through it are read back from its business objects in the Save callback.
                var schedule = Facade(context, new UIRecurringTransactionScheduleGeneralAccountingEvent(), null);
                schedule.InjectBusinessObject(container);
                schedule.Name = name;
                schedule.NextDueDate = due;
                // Both callbacks run before Save. An edit can assert validation results before a
                // refused save throws, and a watcher's event handlers are attached in time for the
                // save.
                edit?.Invoke(schedule);
                watch?.Invoke(context);
                Save<IRecurringTransactionScheduleContainerBase>(context, c =>
                {
                    // Only one schedule of each pair is sent. A periodic schedule goes when
                    // IsPeriodicSchedule is true, otherwise the sub-periodic one.
                    // Recorded-automatically schedules get the create action, others the prompt
                    // action.
                    c.PeriodicSchedule = schedule.IsPeriodicSchedule() ? schedule.UIPeriodicSchedule.BusinessObject : null;
                    c.SubPeriodicSchedule = schedule.IsPeriodicSchedule() ? null : schedule.UISubPeriodicSchedule.BusinessObject;
                    c.Action = schedule.IsAutomaticallyRecorded() ? (ICreateFromTemplateAction)schedule.UICreateFromTemplateAction.BusinessObject : schedule.UIPromptUserToCreateFromTemplateAction.BusinessObject;
                    c.Template = template;
                });
            }
            // The id is found by name in a fresh list; Single throws if the save did not leave
            // exactly one schedule with that name.
            return List(companyFile).Single(r => r.Name == name).Id;
        }

        private static UIRecurringTransactions[] List(IUICompanyFile companyFile)
        {
            using (var context = (RecurringTransactionsContext)companyFile.GetNewContext(UIViewType.RecurringTransactions))
            {
                // ToArray runs inside the using block so every facade is built before the context
                // is disposed.
                return context.GetContainerObject().RecurringSchedules.Select(s => Facade(context, new UIRecurringTransactions(s), null)).ToArray();
            }
        }

        [Fact]
        public void SavesAJournalAsARecurringTransactionListsItAndLoadsItAgain()
        {
            var companyFile = Start.SignIn("Recurring");
            var due = DateTime.Today.AddDays(10);
            // A schedule needs a name: the screen reports it and the save is refused.
            Assert.Throws<HuxleyUIException>(() => SaveRecurringJournal(companyFile, " ", due, schedule =>
                Assert.Contains(schedule.ValidationResults(), r => r.PropertyName == "Name" && r.PrimaryCode == (int)RuleCode.StringRequired)));
            // The refused save stored nothing.
            Assert.Empty(List(companyFile));
            var id = SaveRecurringJournal(companyFile, "Rent", due);

            var row = List(companyFile).Single();
            Assert.Equal("Journal Entry", row.FirstTemplateTypeText);
            // The amount shown is one side of the balanced journal, 500, not the two sides added
            // together.
            Assert.Equal(500m, row.Amount);
            Assert.Equal(due, row.NextDue);
            // NextDueText is the due date in the short date format of the current culture.
            Assert.Equal(due.ToShortDateString(), row.NextDueText);

            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                context.EntityType = typeof(UIGeneralAccountingEvent);
                var container = context.GetContainerObject(id);
                var schedule = Facade(context, new UIRecurringTransactionScheduleGeneralAccountingEvent(), null);
                schedule.InjectBusinessObject(container);
                Assert.Equal("Rent", schedule.Name);
                Assert.Equal(due, schedule.NextDueDate);
                // No edit chose an alert type, so the stored schedule has the default of a
                // reminder.
                Assert.Equal(RecurringScheduleAlertType.RemindMeToRecord, schedule.RecurringScheduleAlertType);
                Assert.Equal(2, ((IGeneralAccountingEventTemplate)container.Template).Lines.Count);
            }

            // A second schedule may not take the same name.
            Assert.Throws<HuxleyUIException>(() => SaveRecurringJournal(companyFile, "rent", due, schedule =>
                Assert.Contains(schedule.ValidationResults(), r => r.PropertyName == "Name" && r.PrimaryCode == (int)RuleCode.NotUnique)));
            // "rent" was refused against "Rent", so the uniqueness check ignores case, and only
            // the first schedule remains.
            Assert.Single(List(companyFile));
        }

        [Fact]
        public void AJournalThatDoesNotBalanceIsNotScheduledAndTheScreenIsToldOnItsLines()
        {
            var companyFile = Start.SignIn("UnbalancedRecurring");
            var due = DateTime.Today.AddDays(10);
            var messages = new List<IUIValidationResult>();
            var successes = 0;
            // Dr 300 / Cr 250 could never be recorded: the journal's own rule refuses it.
            Assert.Throws<HuxleyUIException>(() => SaveRecurringJournal(companyFile, "Rent", due, debit: 300m, credit: 250m, watch: context =>
            {
                // Handlers gather the validation messages and count success events from the save
                // the helper runs.
                context.ProcessValidationMessages += args => messages.AddRange(args.ValidationMessages);
                context.ProcessContainerSuccess += args => successes++;
            }));
            // Exactly one message arrives, on the journal facade's Lines property with the
            // out-of-balance code; a 50 difference is enough.
            Assert.Equal(new[] { (nameof(UIGeneralAccountingEvent), "Lines", (int)RuleCode.OutOfBalance) }, messages.Select(m => (m.UIObject.GetType().Name, m.PropertyName, m.PrimaryCode)));
            Assert.Equal(0, successes);
            Assert.Empty(List(companyFile));

            // Balanced at 300 each side, the same name saves and the list shows 300.
            SaveRecurringJournal(companyFile, "Rent", due, debit: 300m, credit: 300m);
            Assert.Equal(300m, List(companyFile).Single().Amount);
        }

        [Fact]
        public void RecordingADueJournalPostsItFromTheTemplateAndMovesTheScheduleOn()
        {
            var companyFile = Start.SignIn("RecordRecurring");
            // A due date two days ago makes both schedules overdue by 2, as the to-do list
            // reports.
            var due = DateTime.Today.AddDays(-2);
            SaveRecurringJournal(companyFile, "Rent", due);
            // Times = 1 sets Insurance to run only once.
            SaveRecurringJournal(companyFile, "Insurance", due, schedule => schedule.Times = 1);

            using (var context = (ToDoListContext)companyFile.GetNewContext(UIViewType.ToDoList))
            {
                var schedules = context.GetContainerObject().RecurringSchedules;
                Assert.Equal(new int?[] { 2, 2 }, schedules.Select(s => s.Overdue));
                // With the container type set to recurring transactions, saving the to-do list
                // records the schedules it is given, here added with Rent first.
                context.ToDoContainerType = ToDoContainerType.RecurringTransactions;
                Save<IToDoListContainer>(context, c => c.RecurringSchedules.AddRange(schedules.OrderByDescending(s => s.Name)));
            }

            var row = List(companyFile).Single(r => r.Name == "Rent");
            // The next due date moves one month from the old due date, not from today: due is
            // today − 2, so NextDue is today − 2 plus a month. LastPosted is today.
            Assert.Equal(due.AddMonths(1), row.NextDue);
            Assert.Equal(DateTime.Today, row.LastPosted);

            // A schedule recorded as many times as it was set to run is no longer due.
            Assert.Equal(string.Empty, List(companyFile).Single(r => r.Name == "Insurance").NextDueText);
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                // Both templates share the memo and amounts, so journal 1 fits whichever was
                // recorded first. Its date is the schedule's due date, not the day it was
                // recorded.
                var journal = Facade(context, new UIGeneralAccountingEvent(context.GetContainerObject(1).GeneralAccountingEvent), null);
                Assert.Equal("Monthly rent", journal.Memo);
                Assert.Equal(due, journal.DateOccurred);
                Assert.Equal(500m, journal.TotalDebit);
                Assert.Equal(500m, journal.TotalCredit);
            }
        }

        [Fact]
        public void ABatchWithARefusedScheduleRecordsTheOthersOnceAndTheRefusedOneNotAtAll()
        {
            var companyFile = Start.SignIn("RecurringBatch");
            var due = DateTime.Today.AddDays(-2);
            SaveRecurringJournal(companyFile, "Rent", due);
            // A spend money template without an account or lines: the spend money screen refuses what it makes.
            SaveRecurring(companyFile, typeof(UICashPaymentEvent), "Empty", Record.Create<ICashPaymentEventTemplate>(), (context, container) =>
            {
                var schedule = Facade(context, new UIRecurringTransactionScheduleCashPaymentEvent(), null);
                schedule.InjectBusinessObject(container);
                return schedule.UIPromptUserToCreateFromTemplateAction.BusinessObject;
            });

            UIProcessValidationMessageArgs refused = null;
            using (var context = (ToDoListContext)companyFile.GetNewContext(UIViewType.ToDoList))
            {
                var schedules = context.GetContainerObject().RecurringSchedules;
                context.ToDoContainerType = ToDoContainerType.RecurringTransactions;
                // ProcessContainerObject fills the container through SetContainerContents rather
                // than the Save helper's callback.
                context.SetContainerContents += args => ((IToDoListContainer)args.Container).RecurringSchedules.AddRange(schedules);
                // The user is told of the refused schedule and records the others.
                context.ProcessValidationMessages += args => { refused = args; args.Proceed = true; };
                // Processing raises the validation event for the refused schedule. The handler
                // keeps the arguments and sets Proceed so the remaining schedules are recorded.
                context.ProcessContainerObject();
            }

            Assert.Contains(refused.ValidationMessages, m => m.PrimaryCode == (int)RuleCode.Required);
            var rows = List(companyFile);
            Assert.Equal(due.AddMonths(1), rows.Single(r => r.Name == "Rent").NextDue);
            // The refused schedule's due date stays at today, the date SaveRecurring gives it,
            // instead of moving on a month.
            Assert.Equal(DateTime.Today, rows.Single(r => r.Name == "Empty").NextDue);
            using (var context = (AccountContext)companyFile.GetNewContext(UIViewType.Account))
            {
                var cheque = Accounts(companyFile).Single(a => a.Identifier == "1-1110").Id;
                // One rent journal crediting 500 leaves the cheque account at −500. A second
                // recording of Rent would show −1000.
                Assert.Equal(-500m, context.GetContainerObject(cheque).AccountBalance.CurrentBalance.Value);
            }
        }

        [Fact]
        public void AJournalUsedFromItsOwnScreenMovesItsScheduleOn()
        {
            var companyFile = Start.SignIn("RecurringUsed");
            var due = DateTime.Today.AddDays(-2);
            SaveRecurringJournal(companyFile, "Rent", due);
            var row = List(companyFile).Single();
            using (var context = (RecordJournalContext)companyFile.GetNewContext(UIViewType.EnterGeneralAccountingEvents))
            {
                // GetContainerObjectByActionId builds a new journal from the schedule's action.
                // Saving it on the journal screen moves the schedule on as recording from the
                // to-do list does.
                var journal = Facade(context, new UIGeneralAccountingEvent(context.GetContainerObjectByActionId(row.ActionId).GeneralAccountingEvent), null);
                Assert.Equal(500m, journal.TotalDebit);
                Save<IRecordJournalContainer>(context, c => c.GeneralAccountingEvent = journal.BusinessObject);
            }

            row = List(companyFile).Single();
            Assert.Equal(due.AddMonths(1), row.NextDue);
            Assert.Equal(DateTime.Today, row.LastPosted);
        }

        [Fact]
        public void AlertChoicesSwitchTheScheduleAndActionKinds()
        {
            var companyFile = Start.SignIn("RecurringAlerts");
            var id = SaveRecurringJournal(companyFile, "Wages", DateTime.Today.AddDays(-1), schedule =>
            {
                // The custom number is kept trimmed, so "  101 " reads back as "101".
                schedule.CheckCustomNumber = "  101 ";
                schedule.RecurringScheduleAlertType = RecurringScheduleAlertType.RecordAutomatically;
                Assert.True(schedule.IsAutomaticallyRecorded());
                Assert.Equal("101", schedule.CheckCustomNumber);
                // Automatic recording with a due date of yesterday gives a warning, not an error,
                // so the save that follows still goes through.
                Assert.Contains(schedule.ValidationResults(), r => r.PrimaryCode == (int)UIValidationCode.NextDueDateInvalid && r.Severity == Severity.Warning);

                // Going back to reminders with an overdue alert makes the schedule sub-periodic.
                // The name carries over and the frequency is monthly, and the Save callback then
                // sends the sub-periodic schedule.
                schedule.RecurringScheduleAlertType = RecurringScheduleAlertType.RemindMeToRecord;
                schedule.RecurringScheduleAlertOptions = RecurringScheduleAlertOptions.OverdueAlert;
                Assert.False(schedule.IsPeriodicSchedule());
                Assert.Equal("Wages", schedule.Name);
                Assert.Equal(ScheduleFrequency.Monthly, schedule.SubPeriodFrequency);
                schedule.AdvancedDaysReminder = 3;
            });

            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                context.EntityType = typeof(UIGeneralAccountingEvent);
                var schedule = Facade(context, new UIRecurringTransactionScheduleGeneralAccountingEvent(), null);
                schedule.InjectBusinessObject(context.GetContainerObject(id));
                Assert.False(schedule.IsPeriodicSchedule());
                Assert.Equal(3, schedule.AdvancedDaysReminder);
                Assert.Equal(RecurringScheduleAlertOptions.OverdueAlert, schedule.RecurringScheduleAlertOptions);
                Assert.Equal("101", schedule.CheckCustomNumber);
            }
        }

        [Fact]
        public void AnAutomaticScheduleWithAnOverdueAlertWarnsOfAPastDueDate()
        {
            var companyFile = Start.SignIn("RecurringAutoOverdue");
            // The schedule is saved due tomorrow, so moving its date back below is a change to an
            // earlier date.
            var id = SaveRecurringJournal(companyFile, "Wages", DateTime.Today.AddDays(1), schedule =>
            {
                schedule.RecurringScheduleAlertType = RecurringScheduleAlertType.RecordAutomatically;
                schedule.RecurringScheduleAlertOptions = RecurringScheduleAlertOptions.OverdueAlert;
            });

            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                context.EntityType = typeof(UIGeneralAccountingEvent);
                var schedule = Facade(context, new UIRecurringTransactionScheduleGeneralAccountingEvent(), null);
                schedule.InjectBusinessObject(context.GetContainerObject(id));
                Assert.False(schedule.IsPeriodicSchedule());
                Assert.True(schedule.IsAutomaticallyRecorded());
                schedule.NextDueDate = DateTime.Today.AddDays(-1);
                // Moving an automatic schedule's due date into the past gives a warning.
                Assert.Contains(schedule.ValidationResults(), r => r.PrimaryCode == (int)UIValidationCode.NextDueDateCannotBeChangedToPrevious && r.Severity == Severity.Warning);
            }
        }

        [Fact]
        public void RecordsADueSpendMoneyThroughTheSpendMoneyScreenFromItsTemplate()
        {
            var companyFile = Start.SignIn("RecurringSpend");
            var cheque = Accounts(companyFile).Single(a => a.Identifier == "1-1110");
            var purchases = Accounts(companyFile).First(a => a.Id != cheque.Id && !a.IsHeader);
            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                context.EntityType = typeof(UICashPaymentEvent);
                var container = context.GetNewContainerObject();
                Assert.IsType<CashPaymentTemplateContainer>(container);

                // The spend money entry the user saves as recurring becomes the template.
                var spend = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
                // The payment is made out of the cheque account, and the purchases account goes on
                // its single line.
                var payment = Facade(spend, new UICashPaymentEvent(spend.GetNewContainerObject(cheque.Id).CashPaymentEvent), null);
                payment.Memo = "Office rent";
                // No line amount is set here, yet the entry rebuilt from the template has one line
                // of 150.
                payment.PaidAmount = 150;
                payment.Lines.AddNew().Account = Facade(spend, new UIAccount(purchases), null);
                var template = Record.Project<ICashPaymentEventTemplate>(payment.BusinessObject);

                var schedule = Facade(context, new UIRecurringTransactionScheduleCashPaymentEvent(), null);
                schedule.InjectBusinessObject(container);
                schedule.Name = "Office rent";
                schedule.NextDueDate = DateTime.Today;
                Save<IRecurringTransactionScheduleContainerBase>(context, c =>
                {
                    // Unlike SaveRecurringJournal, this save sends the container's own periodic
                    // schedule and action, so the schedule facade's edits reach it only through
                    // that container.
                    c.PeriodicSchedule = container.PeriodicSchedule;
                    c.Action = container.Action;
                    c.Template = template;
                });
            }

            var row = List(companyFile).Single();
            Assert.Equal("Spend Money", row.FirstTemplateTypeText);
            Assert.Equal(150m, row.Amount);

            var screen = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            // The action id from the list row makes the spend money screen build a new payment
            // from the template. Saving it stores a payment that reloads by UpdatedId.
            var made = Facade(screen, new UICashPaymentEvent(screen.GetContainerObjectByActionId(row.ActionId).CashPaymentEvent), null);
            Assert.Equal("Office rent", made.Memo);
            Assert.Equal(new[] { 150m }, made.Lines.Select(l => l.Amount));
            Save<ISpendMoneyContainer>(screen, c => c.CashPaymentEvent = made.BusinessObject);

            var reloaded = (SpendMoneyContext)companyFile.GetNewContext(UIViewType.SpendMoney);
            Assert.Equal("Office rent", reloaded.GetContainerObjectById(screen.UpdatedId.Value).CashPaymentEvent.Memo);
        }

        /// <summary>
        /// Saves the template on a new schedule of the entity's kind due today; the schedule
        /// facade of the kind is edited by the caller, which gives back the action it runs.
        /// </summary>
        private static void SaveRecurring(IUICompanyFile companyFile, Type entityType, string name, IAggregateRoot template,
            Func<RecurringTransactionScheduleContext, IRecurringTransactionScheduleContainerBase, ICreateFromTemplateAction> edit)
        {
            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                context.EntityType = entityType;
                var container = context.GetNewContainerObject();
                // The caller edits the schedule facade and returns the action to run before the
                // name is set. The name goes directly on the container's periodic schedule. This
                // helper always sends a periodic schedule and never a sub-periodic one.
                var action = edit(context, container);
                container.PeriodicSchedule.Name = name;
                Save<IRecurringTransactionScheduleContainerBase>(context, c =>
                {
                    c.PeriodicSchedule = container.PeriodicSchedule;
                    c.Action = action;
                    c.Template = template;
                });
            }
        }

        [Fact]
        public void RecordsADueSaleByItselfFromItsTemplate()
        {
            var companyFile = Start.SignIn("RecurringSale");
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            // The invoice has one line of 100 with GST. The list amount of 110 is that line with
            // its tax added.
            var invoice = SalesTests.NewInvoice(companyFile, (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale), customer, (100m, "GST"));
            SaveRecurring(companyFile, typeof(UISaleEvent), "Cleaning contract", Record.Project<ISaleEventTemplate>(invoice.BusinessObject), (context, container) =>
            {
                var schedule = Facade(context, new UIRecurringTransactionScheduleSaleEvent(), null);
                schedule.InjectBusinessObject(container);
                schedule.RecurringScheduleAlertType = RecurringScheduleAlertType.RecordAutomatically;
                return schedule.UICreateFromTemplateAction.BusinessObject;
            });
            Assert.Equal("Invoice", List(companyFile).Single().FirstTemplateTypeText);
            Assert.Equal(110m, List(companyFile).Single().Amount);

            using (var context = (ToDoListContext)companyFile.GetNewContext(UIViewType.ToDoList))
            {
                var schedule = context.GetContainerObject().RecurringSchedules.Single();
                // With automatic recording and the recurring sales container type, saving the
                // to-do list records the sale. The processed ids show this schedule.
                context.ToDoContainerType = ToDoContainerType.RecurringSales;
                Save<IToDoListContainer>(context, c => c.RecurringSchedules.Add(schedule));
                Assert.Equal(new[] { schedule.Id }, context.ProcessedRecurringTransScheduleIds);
            }

            var sales = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            // Sale 1 is the one made from the template. The invoice built above was never saved
            // here, so this is the recorded one, with the same card and a 100 line.
            var made = Facade(sales, new UISaleEvent(sales.GetSaleEventContainerById(1, false).SaleEvent), null);
            Assert.Equal(customer, made.BusinessObject.CardId);
            Assert.Equal(new[] { 100m }, made.Lines.OfType<UISaleEventLine>().Select(l => l.Amount));
            // The schedule was due today, so it now falls due one month from today.
            Assert.Equal(DateTime.Today.AddMonths(1), List(companyFile).Single().NextDue);
        }

        [Fact]
        public void OpensADueBillOnThePurchasesScreenFromItsTemplate()
        {
            var companyFile = Start.SignIn("RecurringBill");
            var supplier = CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme Supplies");
            var purchases = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            purchases.FormType = EnterPurchasesFormType.PurchaseBill;
            // The bill is built on the purchases screen only to be projected into a template; it
            // is not saved.
            var bill = Facade(purchases, new UIPurchaseEventPayment(purchases.GetCompositeObjectNewPurchaseBillContainer(null).PurchaseEvent), null);
            bill.Card = bill.BuildLookup<UICardLookup, ICardLookup>(supplier);
            bill.Lines.AddNew();
            var line = (UIPurchaseEventLine)bill.Lines.Last();
            line.Account = Facade(purchases, new UIAccount(Accounts(companyFile).First(a => !a.IsHeader)), null);
            line.Amount = 80m;
            SaveRecurring(companyFile, typeof(UIPurchaseEvent), "Stationery", Record.Project<IPurchaseEventTemplate>(bill.BusinessObject), (context, container) =>
            {
                var schedule = Facade(context, new UIRecurringTransactionSchedulePurchaseEvent(), null);
                schedule.InjectBusinessObject(container);
                // A purchase schedule also starts as a reminder, so the prompt action is returned.
                Assert.Equal(RecurringScheduleAlertType.RemindMeToRecord, schedule.RecurringScheduleAlertType);
                return schedule.UIPromptUserToCreateFromTemplateAction.BusinessObject;
            });

            var row = List(companyFile).Single();
            Assert.Equal("Bill", row.FirstTemplateTypeText);
            var screen = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // The action id makes the screen open a new bill from the template. Id 0 shows it is
            // unsaved, and it is dated today with the supplier and one line.
            var made = screen.GetPurchaseBillContainerById(0, false, true, row.ActionId).PurchaseEvent;
            Assert.Equal(supplier, made.CardId);
            Assert.Equal(DateTime.Today, made.DateOccurred);
            Assert.Equal(0, made.Id);
            Assert.Single(made.Lines);
        }

        [Fact]
        public void CopiesARecurringTransactionOntoANewNamedSchedule()
        {
            var companyFile = Start.SignIn("RecurringCopy");
            var id = SaveRecurringJournal(companyFile, "Rent", DateTime.Today);
            int copyId;
            using (var context = (CreateCopyContext)companyFile.GetNewContext(UIViewType.CreateCopy))
            {
                var container = context.GetContainerObject(id);
                var copy = Facade(context, new UICreateCopyGeneralAccounting(), null);
                copy.InjectScheduleBusinessObject((IPeriodicSchedule)container.Schedule);
                copy.InjectTemplateBusinessObject(container.Template);
                // A copy of a journal schedule refuses a sale template with an ArgumentException.
                Assert.Throws<ArgumentException>(() => copy.InjectTemplateBusinessObject(Record.Create<ISaleEventTemplate>()));
                Assert.Equal("Rent", copy.Name);

                // The copy is a new schedule and needs a name, not a stored schedule's name.
                Action<ICreateCopyContainer> fill = c => { c.Schedule = copy.GetScheduleBusinessObject(); c.Template = copy.GetTemplateBusinessObject(); };
                // The copy starts with the stored schedule's name "Rent". That name and a blank
                // one are both refused; only a new name saves.
                Assert.Throws<HuxleyUIException>(() => Save(context, fill));
                copy.Name = " ";
                Assert.Throws<HuxleyUIException>(() => Save(context, fill));
                copy.Name = "Rent - shop";
                Save(context, fill);
                copyId = context.LastSavedScheduleId;
            }

            // The list returns the original and the copy in this order, and the copy has its own
            // id and both template lines.
            Assert.Equal(new[] { "Rent", "Rent - shop" }, List(companyFile).Select(r => r.Name));
            using (var context = (RecurringTransactionScheduleContext)companyFile.GetNewContext(UIViewType.RecurringTransactionSchedule))
            {
                context.EntityType = typeof(UIGeneralAccountingEvent);
                var copied = context.GetContainerObject(copyId);
                Assert.Equal("Rent - shop", copied.PeriodicSchedule.Name);
                Assert.Equal(2, ((IGeneralAccountingEventTemplate)copied.Template).Lines.Count);
                Assert.NotEqual(id, copyId);
            }
        }
    }
}
