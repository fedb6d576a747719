/*
 * Exercises the jobs, job balances, reimbursement, activity, activity slip, timesheet and
 * time-billing screens end to end, with each test signing in to its own named company file through
 * Start.SignIn. Every screen is reached through Open, which asks the company file for a new
 * context by view type. Business objects are wrapped in their UI classes by Wrap and written back
 * through Save, which fills the container from a callback and hands back the validation messages
 * instead of letting the save go on. NewJob, JournalExpense, NewActivity and NewSlip build on
 * these helpers to create the saved records the tests need. Tests then reopen a fresh context to
 * check the stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.TimeBilling;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Budgets;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Reimburse;
using VALNEVIK.Huxley.UI.Model.Facades.TimeBilling;
using VALNEVIK.Huxley.UI.Model.Facades.Timesheet;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Jobs and time billing, each screen opened by its view type on a new company file.
    /// </summary>
    public class JobsTests
    {
        /// <summary>
        /// Assert.IsType checks the exact runtime class, not assignability, so a context of a
        /// derived or different class fails the test here instead of failing later at a cast.
        /// </summary>
        internal static T Open<T>(IUICompanyFile companyFile, UIViewType viewType) where T : class
        {
            // The context is returned already typed, so callers can use screen-specific members
            // such as GetJobContainerObjectById without casting.
            return Assert.IsType<T>(companyFile.GetNewContext(viewType));
        }

        /// <summary>
        /// Builds a UI wrapper around a business object. TUI must have a public constructor taking
        /// that object as its only argument, because Activator.CreateInstance passes businessObject
        /// as the single constructor argument.
        /// </summary>
        internal static TUI Wrap<TUI>(IUIContext context, object businessObject, IValidator validator = null) where TUI : UIObject
        {
            // The cast cannot fail, since the instance is created from typeof(TUI) itself.
            var wrapper = (TUI)Activator.CreateInstance(typeof(TUI), businessObject);
            // The context is set before the validator, and both are set before any property is
            // touched. Setters that derive values from the context, such as a slip's rate, need it
            // in place.
            wrapper.SetContext(context);
            // A null validator is the default. Wrappers created without a service validator still
            // save, but they get no service-side checks until save time.
            wrapper.SetValidator(validator);
            return wrapper;
        }

        /// <summary>
        /// Saves what <paramref name="fill"/> puts in the fresh container; validation messages
        /// stop the save and are handed back.
        /// </summary>
        internal static IList<IUIValidationResult> Save<TContainer, TContainerService>(UIContextProcessContainer<TContainer, TContainerService> context, Action<TContainer> fill)
            where TContainer : class, API.Core.IObjectContainer
            where TContainerService : class, ApplicationServices.Container.API.IObjectContainerProcessService<TContainer>
        {
            // Starts as an empty list, so a save that never raises ProcessValidationMessages
            // returns an empty list. Callers use Assert.Empty on it to mean the save went through.
            IList<IUIValidationResult> messages = new List<IUIValidationResult>();
            // The handlers are added on every call. On a context saved twice, the earlier fill
            // runs first and this newest fill runs last, so the latest callback decides the
            // container's contents.
            context.SetContainerContents += args => fill((TContainer)args.Container);
            // Each call's handler captures its own messages variable. A repeated Save on the same
            // context therefore still returns only the messages raised during that call.
            context.ProcessValidationMessages += args =>
            {
                messages = args.ValidationMessages;
                // Setting Proceed to false refuses to continue past the messages.
                // ProcessContainerObject then raises HuxleyUIException with code
                // ProcessContainerFailedValidation.
                args.Proceed = false;
            };
            try
            {
                // Runs fill, validation and the save in one call. A success raises no exception,
                // and the list stays empty.
                context.ProcessContainerObject();
            }
            catch (HuxleyUIException e) when (e.Code == UIExceptionCode.ProcessContainerFailedValidation)
            {
            }
            // Exceptions with any other code are not caught by the filter above, so they still
            // reach the test and fail it.
            return messages;
        }

        /// <summary>
        /// Creates and saves a job through the detail screen and returns its wrapper. After the
        /// save, the wrapper's Id refers to the stored job, so the result can serve as another
        /// job's ParentJob.
        /// </summary>
        internal static UIJob NewJob(IUICompanyFile companyFile, string number, string name, bool header, UIJob parent = null)
        {
            var context = Open<JobDetailContext>(companyFile, UIViewType.JobDetail);
            // The job service is passed as the validator when it implements IValidator; the as
            // cast yields null otherwise.
            var job = Wrap<UIJob>(context, context.GetNewContainerObject().Job, context.CreateService<IJobService>() as IValidator);
            job.JobNumber = number;
            job.JobName = name;
            job.IsJobHeader = header;
            job.ParentJob = parent;
            // The job must save without messages, or the calling test fails here instead of at a
            // later lookup.
            Assert.Empty(Save(context, c => ((JobDetailContainer)c).Job = job.BusinessObject));
            return job;
        }

        /// <summary>
        /// Records a general journal entry that pays the amount from the cheque account to
        /// purchases (5-1000), the purchases line on the job.
        /// </summary>
        internal static void JournalExpense(IUICompanyFile companyFile, int jobId, decimal amount)
        {
            // Two separate contexts are used. The journal screen creates the entry and its lines,
            // and the account list only resolves account identifiers to ids.
            var journalContext = Open<RecordJournalContext>(companyFile, UIViewType.EnterGeneralAccountingEvents);
            var journal = journalContext.GetNewContainerObject().GeneralAccountingEvent;
            var accounts = Open<AccountListContext>(companyFile, UIViewType.AccountList).GetContainerObject().Accounts;
            var lines = journalContext.CreateService<IGeneralAccountingService>();
            // Writes one line per account with the same amount on both, debit on one side and
            // credit on the other, so the entry balances. For an amount of 300, that is 300 debit
            // on 5-1000 and 300 credit on 1-1110.
            foreach (var account in new[] { "5-1000", "1-1110" })
            {
                var line = lines.GetLine();
                // Single throws if the identifier is missing from the account list or appears more
                // than once.
                line.AccountId = accounts.Single(a => a.Identifier == account).Id;
                line.Amount.Value = amount;
                line.IsCredit = account == "1-1110";
                // Only the debit line carries the job. That is why the job's balances count the
                // amount as a cost, as the reimbursement test checks with 300.
                line.JobId = account == "5-1000" ? jobId : (int?)null;
                journal.Lines.Add(line);
            }
            Assert.Empty(Save(journalContext, c => ((RecordJournalContainer)c).GeneralAccountingEvent = journal));
        }

        /// <summary>
        /// Creates and saves an activity and returns its id. The optional edit callback runs after
        /// the defaults are set and before the save, so it can override the name or rate.
        /// </summary>
        internal static int NewActivity(IUICompanyFile companyFile, string identifier, decimal rate, Action<UIActivity, ActivityDetailContext> edit = null)
        {
            var context = Open<ActivityDetailContext>(companyFile, UIViewType.ActivityDetail);
            // No validator is passed, so rule checks on this activity come only from the save.
            var activity = Wrap<UIActivity>(context, context.GetNewContainerObject(2027, 2026).Activity);
            activity.ActivityId = identifier;
            // The name is derived from the identifier, so "SUP" becomes "SUP work"; a blank name
            // is refused at save, as CreatesAnActivityThatTheActivityListShows shows.
            activity.ActivityName = identifier + " work";
            activity.Rate = rate;
            edit?.Invoke(activity, context);
            Assert.Empty(Save(context, c => ((ActivityDetailContainer)c).Activity = activity.BusinessObject));
            // Read after Save, so it is the id of the stored activity.
            return activity.Id;
        }

        /// <summary>
        /// Saves a slip directly on the business object, without a UI wrapper, and returns it. The
        /// rate is therefore set by hand from the service instead of being derived by a setter.
        /// </summary>
        internal static IActivitySlip NewSlip(IUICompanyFile companyFile, int activityId, int providerId, int? customerId, decimal units, DateTime date, int? jobId = null)
        {
            var context = Open<ActivitySlipContext>(companyFile, UIViewType.ActivitySlip);
            var slip = context.GetNewContainerObject().ActivitySlip;
            slip.ActivityId = activityId;
            slip.ProviderCardId = providerId;
            slip.CustomerId = customerId;
            // The default rate depends on the activity, provider and customer together. For the
            // fixed-rate activities that the tests create through NewActivity, it is the
            // activity's rate, for example 60 for "LAB", which the time-billing test turns into
            // 180 for 3 units.
            slip.Rate = context.CreateService<IActivityService>().GetDefaultRate(activityId, providerId, customerId);
            slip.UnitCount = units;
            slip.Date = date;
            slip.JobId = jobId;
            // The returned slip keeps the id it has after saving, which the time-billing test
            // compares with the slip left open.
            Assert.Empty(Save(context, c => ((ActivitySlipContainer)c).ActivitySlip = slip));
            return slip;
        }

        [Fact]
        public void CreatesJobsAndSubJobsThatTheJobListShowsAsATree()
        {
            // Each test signs in to a differently named company file, so records from one test do
            // not show up in another's lists.
            var companyFile = Start.SignIn("Jobs");
            // The parent must be a header job, because a non-header parent is refused (see
            // JobRulesRefuseADuplicateNumberAParentThatIsNoHeaderAndPercentOutOfRange).
            var header = NewJob(companyFile, "100", "Renovations", true);

            var context = Open<JobDetailContext>(companyFile, UIViewType.JobDetail);
            var job = Wrap<UIJob>(context, context.GetNewContainerObject().Job, context.CreateService<IJobService>() as IValidator);
            // A number made only of blanks counts as empty. The property check reports it as an
            // error before any save.
            job.JobNumber = "  ";
            job.JobName = "Kitchen";
            job.ParentJob = header;
            // Only the JobNumber property is checked here. The save just after repeats the check
            // on the whole job and must report the same property.
            var invalid = job.ValidationResultsNoThread(new[] { "JobNumber" });
            Assert.Contains(invalid, r => r.PropertyName == "JobNumber" && r.Severity == Severity.Error);
            Assert.Contains(Save(context, c => ((JobDetailContainer)c).Job = job.BusinessObject), r => r.PropertyName == "JobNumber");

            // Surrounding blanks are accepted and dropped: " 110 " is stored as "110", as the
            // reload shows.
            job.JobNumber = " 110 ";
            // Saves on the same context that refused the job, with the corrected number now in the
            // wrapper.
            Assert.Empty(Save(context, c => ((JobDetailContainer)c).Job = job.BusinessObject));

            // A fresh context reads the stored job, so the asserts see what was saved rather than
            // the wrapper's state.
            var reloaded = Open<JobDetailContext>(companyFile, UIViewType.JobDetail).GetJobContainerObjectById(job.Id).Job;
            Assert.Equal("110", reloaded.Identifier);
            Assert.Equal(header.Id, reloaded.ParentJobId);

            var listContext = Open<JobListContext>(companyFile, UIViewType.JobList);
            var list = new UIJobList(listContext.GetContainerObject().Jobs);
            list.SetContext(listContext);
            // Rows come in tree order, parent first. The sub-job's number is shown indented by
            // five spaces as "     110", and the header's number is not indented.
            Assert.Equal(new[] { "100", "     110" }, list.Select(j => j.PaddedJobNumber));
            // The header's Children holds the ids of its sub-jobs, here exactly the one job just
            // saved.
            Assert.Equal(new[] { job.Id }, list.First().Children);
        }

        [Fact]
        public void JobRulesRefuseADuplicateNumberAParentThatIsNoHeaderAndPercentOutOfRange()
        {
            var companyFile = Start.SignIn("JobRules");
            // "200" is saved as a detail job, so using it again breaks two rules at once: the
            // number is taken, and the parent is not a header.
            var detail = NewJob(companyFile, "200", "Fit-out", false);

            var context = Open<JobDetailContext>(companyFile, UIViewType.JobDetail);
            var job = Wrap<UIJob>(context, context.GetNewContainerObject().Job, context.CreateService<IJobService>() as IValidator);
            job.JobNumber = "200";
            job.JobName = "Again";
            job.ParentJob = detail;
            // 120 is above the 0 to 100 percent range, so it adds a third message.
            job.PercentCompleted = 120;

            var messages = Save(context, c => ((JobDetailContainer)c).Job = job.BusinessObject);
            // Messages are sorted by property name before comparing, so the check does not depend
            // on the order validation reports them in. Exactly one message per rule is expected.
            Assert.Equal(new[] { "JobNumber", "ParentJob", "PercentCompleted" }, messages.Select(m => m.PropertyName).OrderBy(n => n));
            // Only the first job is in the list, which shows that the refused save stored nothing.
            Assert.Single(Open<JobListContext>(companyFile, UIViewType.JobList).GetContainerObject().Jobs);
        }

        [Fact]
        public void JobBudgetsAndBalancesSaveAndTheJobsBalancesSumThemUpTheTree()
        {
            var companyFile = Start.SignIn("JobBalances");
            var header = NewJob(companyFile, "300", "Projects", true);
            var job = NewJob(companyFile, "310", "Fence", false, header);

            var context = Open<JobBalancesContext>(companyFile, UIViewType.JobBalances);
            // Balances and budgets are loaded for the detail job, not the header. The header's
            // summary below must then add the child's figures up the tree.
            var container = context.GetContainerObject(job.Id);
            var balances = new UIJobBalanceList(container.JobBalances);
            balances.SetContext(context);
            // Picks the first income row (account number starting with 4) and the first cost row
            // (starting with 5) by account numbering.
            var income = balances.First(b => b.AccountNumber.StartsWith("4"));
            var cost = balances.First(b => b.AccountNumber.StartsWith("5"));
            income.OpeningBalance = 5000m;
            cost.OpeningBalance = 1200m;
            // The budget row is matched to the income balance by account id, and Single requires
            // exactly one such row.
            var budget = Wrap<UIJobBudget>(context, container.JobBudgets.Single(b => b.AccountId == income.AccountId));
            budget.Budget = 8000m;
            // All balance rows go back, but only the one edited budget. Rows left out of
            // JobBudgets are not part of this save.
            Assert.Empty(Save(context, c =>
            {
                ((JobBalancesContainer)c).JobBalances = balances.Select(b => b.BusinessObject).ToList();
                ((JobBalancesContainer)c).JobBudgets = new[] { budget.BusinessObject };
            }));

            // A new context is used for the reload so nothing cached in the saving context is read
            // back.
            var reloadContext = Open<JobBalancesContext>(companyFile, UIViewType.JobBalances);
            var reloaded = reloadContext.GetContainerObject(job.Id);
            Assert.Equal(5000m, reloaded.JobBalances.Single(b => b.AccountId == income.AccountId).OpeningBalance);
            var reloadedBudget = Wrap<UIJobBudget>(reloadContext, reloaded.JobBudgets.Single(b => b.AccountId == income.AccountId));
            Assert.Equal(8000m, reloadedBudget.Budget);
            // The budget wrapper's account number comes from its account id. Matching the balance
            // row's number confirms both refer to the same account.
            Assert.Equal(income.AccountNumber, reloadedBudget.AccountNumber);

            // The summary is read for the header, which has no balances of its own. It shows the
            // child's figures: income 5000, costs 1200, net 5000 - 1200 = 3800.
            var summary = Wrap<UIJobSummary>(context, Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(header.Id).JobSummary);
            Assert.Equal(5000m, summary.CurrentBalanceIncome);
            Assert.Equal(1200m, summary.CurrentBalanceCosts);
            Assert.Equal(3800m, summary.NetProfitLoss);
            // An id with no job behind it gives a null summary rather than an exception or a
            // zeroed summary.
            Assert.Null(Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(999).JobSummary);

            // Opening balances entered directly on a header job are refused, so only detail jobs
            // hold balances.
            var headerContext = Open<JobBalancesContext>(companyFile, UIViewType.JobBalances);
            var headerBalances = headerContext.GetContainerObject(header.Id).JobBalances.ToList();
            // Only the first row is changed. That row is the one that must come back as refused.
            headerBalances[0].OpeningBalance = 10m;
            // One message, on the refused row's opening balance.
            var refused = Assert.Single(Save(headerContext, c => ((JobBalancesContainer)c).JobBalances = headerBalances));
            // Compares the refused row's business object, property and code as one tuple. The row
            // object must be the same instance that was passed in.
            Assert.Equal((headerBalances[0], nameof(UIJobBalance.OpeningBalance), (int)StandIn.RuleCode.NotAHeader), (((UIJobBalance)refused.UIObject).BusinessObject, refused.PropertyName, refused.PrimaryCode));
        }

        [Fact]
        public void JournalAndBillExpensesOnAJobCountInItsBalancesAndAreReimbursedOnce()
        {
            var companyFile = Start.SignIn("Reimburse");
            var context = Open<JobDetailContext>(companyFile, UIViewType.JobDetail);
            var job = Wrap<UIJob>(context, context.GetNewContainerObject().Job, context.CreateService<IJobService>() as IValidator);
            job.JobNumber = "400";
            job.JobName = "Roof";
            // Reimbursements are tracked on this job, so its expenses appear on the reimburse
            // screen.
            job.IsTrackingReimbursements = true;
            Assert.Empty(Save(context, c => ((JobDetailContainer)c).Job = job.BusinessObject));

            // The first expense is 300 from the general journal, with only the purchases line on
            // the job.
            JournalExpense(companyFile, job.Id, 300m);
            // A bill of 80.00 + GST on the job: its 80.00 is reimbursable too.
            var purchases = (EnterPurchaseContext)companyFile.GetNewContext(UIViewType.EnterPurchase);
            // The bill's supplier card is created inline, and the bill is built with one line of
            // 80.
            var bill = PurchasesTests.NewBill(companyFile, purchases, CardsTests.SaveNewCard(companyFile, CardType.Supplier, c => c.CompanyName = "Acme"), 80m);
            var billLine = (UIPurchaseEventLine)bill.Lines.Single();
            // The job is attached to the bill line through a lookup built from its id before the
            // bill is saved.
            billLine.Job = billLine.BuildLookup<UIJobLookup, IJobLookup>(job.Id);
            PurchasesTests.Save(purchases, bill);

            var summary = Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(job.Id).JobSummary;
            // Costs are the journal's 300 plus the bill line's 80 = 380. With no income, net is
            // -380. The GST is not part of the cost.
            Assert.Equal(380m, summary.CurrentBalanceCosts);
            Assert.Equal(-380m, summary.NetProfitLoss);

            var reimburseContext = Open<JobReimburseContext>(companyFile, UIViewType.JobReimburse);
            // The open items are loaded for the job and wrapped so that Checked and the display
            // properties can be used.
            var open = reimburseContext.GetContainerObject(job.Id, 0).JobReimburseSummaries.Select(s => Wrap<UIJobReimburseSummary>(reimburseContext, s)).ToList();
            // One open item per expense, the journal's first and then the bill's, with the costs
            // in the same order.
            Assert.Equal(new decimal?[] { 300m, 80m }, open.Select(s => s.Cost));
            Assert.Equal(new[] { typeof(IGeneralAccountingEvent), typeof(IPurchaseEvent) }, open.Select(s => s.DomainType));
            Assert.All(open, s => Assert.Equal("400", s.JobNumber));
            open.ForEach(s => s.Checked = true);
            // Only checked items are written to the container, so unchecked ones would stay open.
            Assert.Empty(Save(reimburseContext, c => ((JobReimburseContainer)c).JobReimburseSummaries = open.Where(s => s.Checked).Select(s => s.BusinessObject).ToList()));

            // A fresh load shows no open items left, so each expense can be reimbursed only once.
            Assert.Empty(Open<JobReimburseContext>(companyFile, UIViewType.JobReimburse).GetContainerObject(job.Id, 0).JobReimburseSummaries);
        }

        /// <summary>
        /// By hand: 20 hours at $30 on the job's wage line are 600.00 of the job's expenses (the linked
        /// Wages &amp; Salaries), net -600.00, as a bill line on the job would be; the pay's reversal
        /// takes them off again.
        /// </summary>
        [Fact]
        public void WagesPaidOnAJobCountInItsBalancesUntilThePayIsReversed()
        {
            var companyFile = Start.SignIn("JobWages");
            var job = NewJob(companyFile, "700", "Fitout", false);
            var employeeId = PayRunTests.Employee(companyFile, "Fitter", "fitter@example.com");
            var context = Open<ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll);
            // Loads the weekly pay run for the one employee created just before.
            var loaded = context.GetContainerObjectByFilter(PayRunTests.Weekly(employeeId));
            // Exactly one payment with exactly one hourly wages line is expected. The job
            // allocation is added to that line.
            var wages = loaded.EmployeePayments.Single().Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Single();
            wages.Hours = 20m;
            // The allocation assigns 600 of the line to the job. That matches 20 hours at the
            // employee's rate.
            wages.JobAllocationList.Add(StandIn.Record.Create<IEmployeePaymentEventFinancialLineJobAllocation>(new Dictionary<string, object> { { "JobId", job.Id }, { "Amount", StandIn.BankingEvents.Amount(600m) } }));
            // Filter and payments are copied back from the loaded container, so the processed pay
            // is the one edited here.
            Assert.Empty(PayRunTests.Save(context, c => { c.Filter = loaded.Filter; c.EmployeePayments = loaded.EmployeePayments; }));

            // Reopens the balances screen on each call, so each reading reflects the stored state
            // at that moment.
            decimal[] Balances()
            {
                var summary = Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(job.Id).JobSummary;
                return new[] { summary.CurrentBalanceExpenses, summary.NetProfitLoss };
            }
            Assert.Equal(new[] { 600m, -600m }, Balances());
            var payEmployee = Open<PayEmployeeContext>(companyFile, UIViewType.PayEmployee);
            // The processed payroll reports the ids of the payment events it created. The single
            // id is reversed through the pay employee screen.
            var reversal = payEmployee.GetReversalContainerObject(context.ProcessPayrollResultContainer.EmployeePaymentEventIds.Single()).EmployeePaymentEvent;
            Assert.Empty(PayRunTests.Save(payEmployee, c => c.EmployeePaymentEvent = reversal));
            // After the reversal, both the expenses and the net are back to 0.
            Assert.Equal(new[] { 0m, 0m }, Balances());
        }

        [Fact]
        public void AnItemSoldOnAJobCountsItsSaleAndItsCostInTheJobsBalances()
        {
            var companyFile = Start.SignIn("JobItemSale");
            var job = NewJob(companyFile, "600", "Shopfit", false);
            var widget = SalesTests.StockedItem(companyFile, "W-1", 10m, "GST", 10m, 2m);
            var customer = CardsTests.SaveNewCard(companyFile, CardType.Customer, c => c.CompanyName = "Harbour Traders");
            var context = (EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale);
            var invoice = SalesTests.NewInvoice(companyFile, context, customer);
            // The layout is set to Item before the item line is added.
            invoice.EnterSalesLayoutType = LayoutType.Item;
            var line = SalesTests.AddItem(invoice, widget, 4m);
            // The job is set on the sale line, so both the sale and the cost of the goods sold
            // count against it.
            line.Job = line.BuildLookup<UIJobLookup, IJobLookup>(job.Id);
            SalesTests.Save(context, invoice);

            // By hand: 4 x 10.00 of sales on the job, and the 4 widgets' cost, 4 x 2.00, as its cost of sales.
            var summary = Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(job.Id).JobSummary;
            Assert.Equal(new[] { 40m, 8m, 32m }, new[] { summary.CurrentBalanceIncome, summary.CurrentBalanceCosts, summary.NetProfitLoss });
        }

        [Fact]
        public void CreatesAnActivityThatTheActivityListShows()
        {
            var companyFile = Start.SignIn("Activities");
            var context = Open<ActivityDetailContext>(companyFile, UIViewType.ActivityDetail);
            // The activity service is passed as the validator, so missing fields are reported.
            var activity = Wrap<UIActivity>(context, context.GetNewContainerObject(2027, 2026).Activity, context.CreateService<IActivityService>() as IValidator);
            activity.ActivityId = "CONS";
            activity.Rate = 120m;
            // The activity has an identifier and rate but no name, so the save is refused with a
            // message on ActivityName.
            Assert.Contains(Save(context, c => ((ActivityDetailContainer)c).Activity = activity.BusinessObject), m => m.PropertyName == "ActivityName");

            activity.ActivityName = "Consulting";
            // The same wrapper and context are saved again once the name is filled in.
            Assert.Empty(Save(context, c => ((ActivityDetailContainer)c).Activity = activity.BusinessObject));

            // The stored activity is reloaded by id with the same two year arguments used to
            // create it.
            var detail = Open<ActivityDetailContext>(companyFile, UIViewType.ActivityDetail).GetContainerObject(activity.Id, 2027, 2026);
            Assert.Equal("Consulting", detail.Activity.Name);
            Assert.Equal(120m, detail.Activity.Rate);

            var listContext = Open<ActivityListContext>(companyFile, UIViewType.ActivityList);
            var row = Wrap<UIActivitySummary>(listContext, listContext.GetContainerObject().Activities.Single());
            // A new activity that has not been otherwise set is listed as hourly and chargeable.
            Assert.Equal("Hourly", row.ActivityUnitTypeString);
            Assert.Equal("Chargeable", row.ChargeableStatusString);
        }

        [Fact]
        public void ActivityRateFollowsItsUnitChargeabilityAndRateSource()
        {
            var companyFile = Start.SignIn("ActivityRules");
            var context = Open<ActivityDetailContext>(companyFile, UIViewType.ActivityDetail);
            var activity = Wrap<UIActivity>(context, context.GetNewContainerObject(2027, 2026).Activity);

            activity.Rate = 80m;
            // Turning on the customer billing rate clears the activity's own rate to 0.
            activity.IsCustomerBillingRate = true;
            Assert.Equal(0m, activity.Rate);
            // While the customer's rate is in use, setting Rate is ignored and it stays 0.
            activity.Rate = 80m;
            Assert.Equal(0m, activity.Rate);

            // The activity is switched away from hourly and made chargeable. It then uses its own
            // billing rate again, so a new rate of 35 is kept.
            activity.IsHourly = false;
            activity.IsChargeable = true;
            Assert.True(activity.IsActivityBillingRate);
            activity.Rate = 35m;
            Assert.Equal(35m, activity.Rate);

            // A non-chargeable activity has a rate of 0, whatever was entered before.
            activity.IsNonChargeable = true;
            Assert.Equal(0m, activity.Rate);

            // Switching back to hourly sets the unit description to "Hour".
            activity.IsHourly = true;
            Assert.Equal("Hour", activity.UnitDescription);
        }

        [Fact]
        public void ActivitySlipTakesTheActivityRateAndBillsRateTimesUnits()
        {
            var companyFile = Start.SignIn("ActivitySlip");
            var activityId = NewActivity(companyFile, "SUP", 75m);
            var context = Open<ActivitySlipContext>(companyFile, UIViewType.ActivitySlip);
            var slip = Wrap<UIActivitySlip>(context, context.GetNewContainerObject().ActivitySlip, context.CreateService<IActivitySlipService>() as IValidator);
            // Setting the activity copies its rate of 75 onto the slip.
            slip.Activity = Wrap<UIActivity>(context, context.CreateService<IActivityService>().GetItemById(activityId));
            Assert.Equal(75m, slip.Rate);
            slip.UnitCount = 2.5m;
            slip.AdjustmentCount = 0.5m;
            // HourlyUnitCost is rate times units: 75 × 2.5 = 187.5.
            Assert.Equal(187.5m, slip.HourlyUnitCost);
            // The billable cost also includes the adjustment: 75 × (2.5 + 0.5) = 225.
            Assert.Equal(225m, slip.UnitBillableCost);
            slip.StartTime = new DateTime(2026, 9, 1, 22, 0, 0);
            // The end time falls before the start on the same date, so the span runs past
            // midnight: 22:00 to 01:30 is 3 hours 30 minutes.
            slip.EndTime = new DateTime(2026, 9, 1, 1, 30, 0);
            Assert.Equal("03:30:00", slip.ElapsedTimeForDisplay);

            // With no card set on the slip, the save is refused with a message on Card.
            Assert.Contains(Save(context, c => ((ActivitySlipContainer)c).ActivitySlip = slip.BusinessObject), m => m.PropertyName == "Card");
            // The provider is set on the business object directly, not through the wrapper, and
            // the next save then passes.
            slip.BusinessObject.ProviderCardId = 7;
            Assert.Empty(Save(context, c => ((ActivitySlipContainer)c).ActivitySlip = slip.BusinessObject));

            var reloaded = Wrap<UIActivitySlip>(context, Open<ActivitySlipContext>(companyFile, UIViewType.ActivitySlip).GetContainerObject(slip.Id).ActivitySlip);
            // The first slip in this company file gets event number "000001".
            Assert.Equal("000001", reloaded.EventId);
            Assert.Equal(2.5m, reloaded.UnitCount);
            // Nothing has been billed yet, so the amount left to bill is the full billable 225.
            Assert.Equal(225m, reloaded.UnitLeftBillCost);

            // Once wages were paid for the slip, its paid fields warn: changed ones as changed.
            reloaded.PaidToEmployeeAmount = 150m;
            reloaded.HourlySalaryPayrollCategoryId = 1;
            reloaded.Rate = 80m;
            // This is the wrapper's own validation, run without saving.
            var warnings = reloaded.ValidationResults(null, false);
            // Once a payroll amount and category are on the slip, a change of rate from 75 to 80
            // is only a warning with the ValueChanged code.
            Assert.Contains(warnings, w => w.PropertyName == "Rate" && w.Severity == Severity.Warning && w.PrimaryCode == (int)UIValidationCode.ValueChanged);
            // UnitCount, which was not changed, is reported with the Invalid code.
            Assert.Contains(warnings, w => w.PropertyName == "UnitCount" && w.PrimaryCode == (int)UIValidationCode.Invalid);
        }

        [Fact]
        public void SlipRateFollowsTheCustomersBillingRateForAnHourlyCustomerRateActivity()
        {
            var companyFile = Start.SignIn("CustomerRate");
            // The customer's billing rate of 95 is saved on its selling details and later feeds
            // the slip's rate.
            var customerId = CardsTests.SaveNewCard(companyFile, CardType.Customer, card =>
            {
                card.CompanyName = "Harbour Traders";
                ((UICustomer)card).SellingDetails.BillingRate = 95m;
            });
            var context = Open<ActivityDetailContext>(companyFile, UIViewType.ActivityDetail);
            var activity = Wrap<UIActivity>(context, context.GetNewContainerObject(2027, 2026).Activity);
            activity.ActivityId = "ADV";
            activity.ActivityName = "Advice";
            // No rate is set on the activity, because the customer's billing rate will supply it.
            activity.IsCustomerBillingRate = true;
            Assert.Empty(Save(context, c => ((ActivityDetailContainer)c).Activity = activity.BusinessObject));

            var slipContext = Open<ActivitySlipContext>(companyFile, UIViewType.ActivitySlip);
            var slip = Wrap<UIActivitySlip>(slipContext, slipContext.GetNewContainerObject().ActivitySlip);
            slip.Activity = activity;
            // With no customer on the slip yet there is no rate to take, so the rate is 0.
            Assert.Equal(0m, slip.Rate);
            slip.CustomerCard = new UICardLookup(slipContext.CreateService<IPresentationLookupService>().GetCardLookupById(customerId));
            // Choosing the customer card sets the rate to that customer's billing rate of 95.
            Assert.Equal(95m, slip.Rate);
            slip.UnitCount = 2m;
            // 2 units at 95 = 190.
            Assert.Equal(190m, slip.UnitBillableCost);
        }

        [Fact]
        public void MultipleActivitySlipsEnterSeveralSlipsForOneCardAndDay()
        {
            var companyFile = Start.SignIn("MultipleSlips");
            var activityId = NewActivity(companyFile, "SIT", 50m);
            var day = new DateTime(2026, 10, 5);
            var context = Open<MultipleActivitySlipContext>(companyFile, UIViewType.MultipleActivitySlip);
            // Every slip the list adds is entered for card 7 on the given day, which the reload
            // confirms.
            var list = new UIActivitySlipList(context.GetContainerObject(7, day, day).ActivitySlips) { CardId = 7, SlipDate = day };
            list.SetContext(context);
            foreach (var units in new[] { 1m, 3m })
            {
                // AddNew creates each slip inside the list, so each one picks up the list's
                // context, card and date.
                var slip = list.AddNew();
                slip.Activity = Wrap<UIActivity>(context, context.CreateService<IActivityService>().GetItemById(activityId));
                slip.UnitCount = units;
            }
            // The two slips together are 1 + 3 = 4 units at 50 = 200.
            Assert.Equal(200m, list.Sum(s => s.HourlyUnitCost));
            Assert.Empty(Save(context, c => ((MultipleActivitySlipContainer)c).ActivitySlips = list.Select(s => s.BusinessObject).ToList()));

            var reloaded = Open<MultipleActivitySlipContext>(companyFile, UIViewType.MultipleActivitySlip).GetContainerObject(7, day, day).ActivitySlips.ToList();
            // Slips come back in the order they were entered.
            Assert.Equal(new[] { 1m, 3m }, reloaded.Select(s => s.UnitCount));
            Assert.All(reloaded, s => Assert.Equal(day, s.Date));
        }

        [Fact]
        public void ActivityRegistersAndLogShowTheSlipsEntered()
        {
            var companyFile = Start.SignIn("ActivityLog");
            var activityId = NewActivity(companyFile, "DES", 90m);
            // Three slips are created for customer 8: two for card 7 (2 and 1.5 units) and one for
            // card 9 (4 units), all in August 2026.
            NewSlip(companyFile, activityId, 7, 8, 2m, new DateTime(2026, 8, 3));
            NewSlip(companyFile, activityId, 7, 8, 1.5m, new DateTime(2026, 8, 20));
            NewSlip(companyFile, activityId, 9, 8, 4m, new DateTime(2026, 8, 21));

            var logContext = Open<ActivityLogContext>(companyFile, UIViewType.ActivityLog);
            // The log is read for card 7 for the whole of August, so the card 9 slip is left out.
            var log = logContext.GetActivityLogContainer(7, new DateTime(2026, 8, 1), new DateTime(2026, 8, 31)).ActivityLogSummaries
                .Select(s => Wrap<UIActivityLogSummary>(logContext, s)).ToList();
            // The two card 7 slips keep their numbers from entry, "000001" and "000002".
            Assert.Equal(new[] { "000001", "000002" }, log.Select(l => l.Identifier));
            // Their units add up to 2 + 1.5 = 3.5.
            Assert.Equal(3.5m, log.Sum(l => l.Balance));

            // August 2026 falls in fiscal year 2027 (the year ends in June), its second month.
            var detailContext = Open<ActivityDetailContext>(companyFile, UIViewType.ActivityDetail);
            var activity = Wrap<UIActivity>(detailContext, detailContext.GetContainerObject(activityId, 2027, 2026).Activity);
            // The register list is set up from a fresh container before HistoryYear is set, since
            // the year picks which registers to show.
            activity.SetupTimeBillingTaskRegisterList(detailContext.GetContainerObject());
            activity.HistoryYear = 2027;
            // Index 1 is the year's second month.
            var august = activity.TimeBillingTaskRegisters.RegisterList.ElementAt(1);
            Assert.Equal(8, august.Month);
            // The register counts slips of every card: 2 + 1.5 + 4 = 7.5 units, and 7.5 × 90 = 675
            // of sales.
            Assert.Equal(7.5m, august.Units);
            Assert.Equal(675m, august.Sales);
        }

        [Fact]
        public void TimesheetSavesAnEmployeesHoursAndRefusesMoreThanADay()
        {
            var companyFile = Start.SignIn("Timesheet");
            var context = Open<TimesheetEntryContext>(companyFile, UIViewType.TimesheetEntry);
            // Loads employee 5's week from 7 to 13 September. It starts empty, which the later
            // asserts rely on.
            var container = context.GetTimesheetContainer(5, new DateTime(2026, 9, 7), new DateTime(2026, 9, 13));
            Assert.Empty(container.TimesheetEntries);

            var entry = Wrap<UITimesheetEntry>(context, StandIn.Record.Create<ITimesheetEntry>());
            entry.EmployeeId = 5;
            entry.Date = new DateTime(2026, 9, 8);
            entry.HourlyWagesPayrollCategoryId = 1;
            // 26 hours is more than the 24 in a day, so the entry is refused with OutOfRange.
            entry.Hours = 26m;
            var refused = Assert.Single(Save(context, c => ((TimesheetEntryContainer)c).TimesheetEntries = new[] { entry.BusinessObject }));
            // Compares the UI class name, property and code of the single message in one tuple.
            Assert.Equal((nameof(UITimesheetEntry), "Hours", (int)StandIn.RuleCode.OutOfRange), (refused.UIObject.GetType().Name, refused.PropertyName, refused.PrimaryCode));
            // Going on past the message, the save stops with the findings and reports no success.
            var goOn = Open<TimesheetEntryContext>(companyFile, UIViewType.TimesheetEntry);
            goOn.SetContainerContents += args => ((TimesheetEntryContainer)args.Container).TimesheetEntries = new[] { entry.BusinessObject };
            // This handler lets the process go on past the messages rather than stopping it.
            goOn.ProcessValidationMessages += args => args.Proceed = true;
            var successes = 0;
            goOn.ProcessContainerSuccess += args => successes++;
            // The application layer throws anyway. Its Details list each finding as the property
            // name and the numeric code.
            Assert.Equal(new[] { "Hours " + (int)StandIn.RuleCode.OutOfRange }, Assert.Throws<API.Core.HuxleyApplicationException>(() => goOn.ProcessContainerObject()).Details);
            // No success event is raised when the save is refused.
            Assert.Equal(0, successes);
            // A fresh load is still empty, so nothing was stored.
            Assert.Empty(Open<TimesheetEntryContext>(companyFile, UIViewType.TimesheetEntry).GetTimesheetContainer(5, new DateTime(2026, 9, 7), new DateTime(2026, 9, 13)).TimesheetEntries);

            entry.Hours = 7.5m;
            Assert.Empty(Save(context, c => ((TimesheetEntryContainer)c).TimesheetEntries = new[] { entry.BusinessObject }));
            // The saved entry has not been paid to the employee.
            Assert.False(context.IsPaidToEmployee);

            var reloaded = Open<TimesheetEntryContext>(companyFile, UIViewType.TimesheetEntry).GetTimesheetContainer(5, new DateTime(2026, 9, 7), new DateTime(2026, 9, 13));
            Assert.Equal(7.5m, reloaded.TimesheetEntries.Single().Hours);
        }

        [Fact]
        public void TimeBillingInvoiceBillsOpenSlipsInPartAndLeavesTheRestOpen()
        {
            var companyFile = Start.SignIn("TimeBilling");
            var activityId = NewActivity(companyFile, "LAB", 60m);
            // Customer 8 has slips of 3 units and 1 unit, and customer 9 has one slip. Only the
            // first slip is kept, to match against what is left open at the end.
            var first = NewSlip(companyFile, activityId, 7, 8, 3m, new DateTime(2026, 9, 1));
            NewSlip(companyFile, activityId, 7, 8, 1m, new DateTime(2026, 9, 2));
            NewSlip(companyFile, activityId, 7, 9, 1m, new DateTime(2026, 9, 2));

            var context = Open<TimeBillingInvoiceContext>(companyFile, UIViewType.TimeBillingInvoice);
            // The summaries are filtered to customer 8, so the customer 9 slip is not among them.
            var summaries = context.GetFilteredActivitySummaries(8, null, null, true, true).ActivitySlipSummaries
                .Select(s => Wrap<UIActivitySlipSummary>(context, s)).ToList();
            // Billable amounts are units times 60: 3 × 60 = 180 and 1 × 60 = 60.
            Assert.Equal(new[] { 180m, 60m }, summaries.Select(s => s.BillableInDollar));
            summaries[0].BillInUnits = 2m;
            summaries[1].BillInDollar = 90m;
            // Billing 2 of the 3 units sets the dollar amount to 2 × 60 = 120.
            Assert.Equal(120m, summaries[0].BillInDollar);
            // The same fill is reused for each save below, so each one sends the current BillIn
            // values.
            Action<ITimeBillingInvoiceContainer> fill = c =>
            {
                ((TimeBillingInvoiceContainer)c).CustomerId = 8;
                ((TimeBillingInvoiceContainer)c).ActivitySlipSummaries = summaries.Select(s => s.BusinessObject).ToList();
            };
            // 90 is more than the 60 billable on the second slip, so the save is refused on
            // BillInDollar.
            Assert.Contains(Save(context, fill), m => m.PrimaryCode == (int)StandIn.RuleCode.OutOfRange && m.PropertyName == "BillInDollar");
            // Going on past the message, the save stops with the findings and bills nothing.
            var goOn = Open<TimeBillingInvoiceContext>(companyFile, UIViewType.TimeBillingInvoice);
            goOn.SetContainerContents += args => fill((ITimeBillingInvoiceContainer)args.Container);
            goOn.ProcessValidationMessages += args => args.Proceed = true;
            var successes = 0;
            goOn.ProcessContainerSuccess += args => successes++;
            // As with the timesheet, going on past the messages still throws and lists the finding
            // as property and code.
            Assert.Equal(new[] { "BillInDollar " + (int)StandIn.RuleCode.OutOfRange }, Assert.Throws<API.Core.HuxleyApplicationException>(() => goOn.ProcessContainerObject()).Details);
            Assert.Equal(0, successes);

            // Billing exactly the 60 left on the second slip is accepted.
            summaries[1].BillInDollar = 60m;
            Assert.Empty(Save(context, fill));
            // The context keeps the transaction it just created, and it is wrapped here to read
            // its lines.
            var transaction = Wrap<UIActivitySlipTransaction>(context, context.ReturnActivitySlipTransaction);
            // One line per billed slip, in summary order, with the amounts and units billed.
            Assert.Equal(new[] { 120m, 60m }, transaction.TransactionLines.Select(l => l.Amount));
            Assert.Equal(new[] { 2m, 1m }, transaction.TransactionLines.Select(l => l.Units));
            // It is stored as a sale to the customer with a line of each billed slip's units.
            var row = ((SalesRegisterContext)companyFile.GetNewContext(UIViewType.SalesRegister)).GetAllSaleRegisterSummary(8, null, null).SaleRegisterSummaries.Single();
            // The sale's balance due is the total billed: 120 + 60 = 180.
            Assert.Equal(180m, row.BalanceDue);
            var sale = ((EnterSaleContext)companyFile.GetNewContext(UIViewType.EnterSale)).GetSaleEventContainerById(row.Id, false).SaleEvent;
            Assert.Equal(transaction.BusinessObject.Id, sale.ActivitySlipTransactionId);
            // Only time-billing lines are read from the sale. Their units match the units billed
            // from each slip.
            Assert.Equal(new[] { 2m, 1m }, sale.Lines.OfType<ISaleEventTimeBillingLine>().Select(l => l.UnitCount));

            // The fully billed slip no longer appears. The first slip stays open with 1 unit left,
            // which is 60.
            var left = Open<TimeBillingInvoiceContext>(companyFile, UIViewType.TimeBillingInvoice).GetFilteredActivitySummaries(8, null, null, true, true).ActivitySlipSummaries.Single();
            Assert.Equal(first.Id, left.Id);
            Assert.Equal(60m, left.BillInDollar);
        }
    }
}
