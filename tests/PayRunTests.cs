/*
 * Drives the payroll screens against a company file opened by Start.SignIn, using the same
 * contexts and facades a screen would. Each test sets up deduction and super categories and
 * employee cards, runs pays through the process payroll or ARLive pay run contexts, and then
 * checks the recorded figures, account balances, liabilities, bank file records, sent emails and
 * timesheet hours. Employee saves a deduction category first and then a card whose standard pay
 * refers to it. PayRun loads one employee's pay from a filter and saves it. Save attaches handlers
 * to a context's events so that a save refills the emptied container, collects the validation
 * codes and stops at the first message. Most expected amounts come from the defaults of 38 h at
 * $30, a 10% deduction and 20% withholding, worked by hand in each test's summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.StandIn;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context;
using VALNEVIK.Huxley.UI.Model.Context.ARLive;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive;
using Xunit;

namespace VALNEVIK.Huxley.Tests
{
    /// <summary>
    /// Holds the payroll tests and the internal helpers (Employee, PayRun, Weekly, WeeklyPayRun,
    /// Save, SuperCategory), which other code in the assembly can also call.
    /// </summary>
    public class PayRunTests
    {
        /// <summary>
        /// The pay date of every run unless a test passes another. Both WeeklyPayRun and Weekly
        /// take the period as the six days before it plus the day itself, seven days in all.
        /// </summary>
        private static readonly DateTime PayDay = new DateTime(2026, 3, 6);

        /// <summary>
        /// The parameters of a weekly pay run for the week to the pay day.
        /// </summary>
        internal static IPayRunParameters WeeklyPayRun()
        {
            // NewInstance makes empty instances of the interfaces. The filter is attached before
            // its frequency is set because the next line writes through parameters.Filter.
            var parameters = ARLiveDynamicType<IPayRunParameters>.NewInstance();
            parameters.Filter = ARLiveDynamicType<IPayRunFilter>.NewInstance();
            parameters.Filter.PaymentFrequency = EmployeePaymentFrequency.Weekly;
            parameters.PaymentDate = PayDay;
            // AddDays(-6) rather than -7 keeps the period at seven days, with the pay day itself
            // as the last one.
            parameters.PayPeriodStart = PayDay.AddDays(-6);
            parameters.PayPeriodEnd = PayDay;
            return parameters;
        }

        /// <summary>
        /// Saves the way a screen does: the emptied container is filled again and the validation
        /// codes the save raises are collected (the user declines to proceed).
        /// </summary>
        internal static List<int> Save<TContainer>(IUIContainerProcessContext<TContainer> context, Action<TContainer> fill)
        {
            // Filled by the validation handler below. An empty list is how callers tell that a
            // save went through.
            var codes = new List<int>();
            // ProcessContainerObject raises this with a container it has emptied, and fill puts
            // the caller's objects back into it. The cast assumes the context's container is a
            // TContainer.
            context.SetContainerContents += args => fill((TContainer)args.Container);
            context.ProcessValidationMessages += args =>
            {
                // Only the primary code of each message is kept, so callers compare plain ints
                // such as a RuleCode cast to int.
                codes.AddRange(args.ValidationMessages.Select(m => m.PrimaryCode));
                // Setting Proceed to false stops any save that raises a message, so the save
                // either passes cleanly or records nothing.
                args.Proceed = false;
            };
            // A declined save can end in HuxleyUIException. It is caught and dropped here so the
            // caller judges the outcome by the codes alone.
            try
            {
                context.ProcessContainerObject();
            }
            catch (HuxleyUIException)
            {
            }
            return codes;
        }

        /// <summary>
        /// Casts the new context to the concrete type a test needs. The view type and T must match,
        /// or the cast throws InvalidCastException.
        /// </summary>
        private static T Open<T>(IUICompanyFile companyFile, UIViewType viewType) => (T)companyFile.GetNewContext(viewType);

        /// <summary>
        /// A weekly employee paid 38 hours at $30 on the base hourly wages, with a 10% deduction
        /// and PAYG withheld at a 20% variation rate, set up on the card screen; or paid as
        /// <paramref name="pay"/> sets up, with its wage line, and a deduction at the percentage.
        /// </summary>
        internal static int Employee(IUICompanyFile companyFile, string name, string email, IEnumerable<int> superCategoryIds = null, Action<UIEmployeePayrollDetails> pay = null, decimal deductionPercentage = 10m)
        {
            // The deduction category is saved on its own screen before the card, so it already has
            // an id when the card's standard pay refers to it.
            var deductions = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory);
            var deduction = new UIDeductionPayrollCategory(deductions.GetNewContainerObject().DeductionPayrollCategory);
            deduction.SetContext(deductions);
            // Putting the employee's name in the category name gives several employees in one file
            // separate categories, and it is the key DeductionId searches by.
            deduction.CategoryName = "Union Fees " + name;
            deduction.CalculationBasis = (int)DeductionCalculationBasis.OrdinaryTimeEarnings;
            // A percentage of ordinary time earnings. With the defaults, 10% of 38 h x 30.00 =
            // 1140.00 gives 114.00.
            deduction.CalculationBasisPercentage = deductionPercentage;
            Assert.Empty(Save(deductions, c => ((DeductionPayrollCategoryContainer)c).DeductionPayrollCategory = deduction.BusinessObject));
            var deductionId = DeductionId(companyFile, "Union Fees " + name);

            // SaveNewCard stores a bare individual employee card and returns its id. The payroll
            // details are added in a second save through the card context below.
            var employeeId = CardsTests.SaveNewCard(companyFile, CardType.Employee, c =>
            {
                c.IsIndividual = true;
                c.LastName = name;
            });
            using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
            {
                // The stored card is read back so that the save below sends it unchanged, next to
                // the new payroll details.
                var card = context.GetContainerObjectByType(CardType.Employee, employeeId).Card;
                var details = new UIEmployeePayrollDetails(context.GetEmployeePayrollDetails(employeeId));
                details.SetContext(context);
                var record = details.BusinessObject;
                // The pay slip email test later expects this address on the slip and in the sent
                // email log.
                record.PaySlipEmail = email;
                // A caller's pay action replaces the whole default block. Rate, frequency and any
                // withholding variation are then its own, and the hourly line below gets no hours.
                if (pay != null)
                {
                    pay(details);
                }
                else
                {
                    // The defaults are 38 h at $30 weekly with a 20% withholding variation. The
                    // tests expect 1140.00 gross, 114.00 deducted, 228.00 withheld and 798.00 net
                    // from them.
                    details.PayBasis = EmployeePayBasis.Hourly;
                    details.HourlyRate = 30m;
                    record.PayFrequency = FrequencyOfPay.Weekly;
                    record.WithholdingVariationRate = 20m;
                }
                // The new details hold the Base Salary line; an hourly employee gets the Base Hourly line beside it.
                if (details.PayBasis == EmployeePayBasis.Hourly)
                {
                    // Hours is 38 only with the default pay. With a caller's pay action it stays
                    // null, and the pay run supplies the hours instead.
                    record.StandardPay.Add(StandIn.Record.Create<IEmployeePayrollDetailsHourlyWagesLine>(new Dictionary<string, object> { { "HourlyWagesPayrollCategoryId", context.CreateService<IIntWagesPayrollCategoryService>().GetSystemHourlyWages().Id }, { "Hours", pay == null ? 38m : (decimal?)null } }));
                }
                // Every employee gets the deduction line for the category saved above, whatever
                // pay action is given.
                record.StandardPay.Add(StandIn.Record.Create<IEmployeePayrollDetailsDeductionLine>(new Dictionary<string, object> { { "DeductionPayrollCategoryId", deductionId } }));
                // The seeded PAYG Withholding category: id 3, after the two seeded wage categories (payroll categories share one run of ids).
                record.StandardPay.Add(StandIn.Record.Create<IEmployeePayrollDetailsTaxLine>(new Dictionary<string, object> { { "TaxPayrollCategoryId", 3 } }));
                // A null list means no super lines. Each id adds one super expense line, in the
                // order given.
                foreach (var superCategoryId in superCategoryIds ?? new int[0])
                {
                    record.StandardPay.Add(StandIn.Record.Create<IEmployeePayrollDetailsSuperannuationExpenseLine>(new Dictionary<string, object> { { "SuperannuationExpensePayrollCategoryId", superCategoryId } }));
                }
                // The card and its payroll details are saved together in one container. Any
                // validation code fails the test.
                Assert.Empty(Save(context, c =>
                {
                    ((CardContainer)c).Card = card;
                    ((CardContainer)c).EmployeePayrollDetails = record;
                }));
            }
            return employeeId;
        }

        /// <summary>
        /// The id the deduction category with the name was stored under.
        /// </summary>
        private static int DeductionId(IUICompanyFile companyFile, string name)
        {
            // A fresh deduction category context is opened only to get its service.
            var service = Open<DeductionPayrollCategoryContext>(companyFile, UIViewType.DeductionPayrollCategory).CreateService<IIntDeductionPayrollCategoryService>();
            // Probes ids 1 to 20 and returns the first one whose trimmed description equals the
            // name. The null-conditional steps pass over ids with no item or no description. First
            // throws InvalidOperationException if no id in that range matches.
            return Enumerable.Range(1, 20).First(id => service.GetItemById(id)?.Description?.Trim() == name);
        }

        /// <summary>
        /// The same seven-day period as WeeklyPayRun, in the process payroll filter. The first test
        /// expects an empty employee list to load every weekly employee.
        /// </summary>
        internal static ProcessPayrollFilter Weekly(params int[] employees) => new ProcessPayrollFilter
        {
            PaymentFrequency = FrequencyOfPay.Weekly,
            PaymentDate = PayDay,
            PayPeriodStart = PayDay.AddDays(-6),
            PayPeriodEnd = PayDay,
            EmployeeIds = employees.ToList(),
        };

        /// <summary>
        /// Runs a pay run (weekly unless another frequency is given, on the pay day unless another
        /// date is) for the employee, paid from the linked Cheque Account, with the hours changed when given, and returns the id of the recorded pay.
        /// </summary>
        internal static int PayRun(IUICompanyFile companyFile, int employeeId, decimal? hours, FrequencyOfPay frequency = FrequencyOfPay.Weekly, DateTime? paymentDate = null)
        {
            // Loads the pay the way the screen does, from a Weekly filter. Frequency and date are
            // then overridden, so a fortnightly run keeps the weekly period bounds.
            var context = Open<UI.Model.Context.ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll);
            var filter = Weekly(employeeId);
            filter.PaymentFrequency = frequency;
            filter.PaymentDate = paymentDate ?? PayDay;
            // Loading only works the pay out from the card's standard pay. Nothing is recorded
            // until the save below.
            var loaded = context.GetContainerObjectByFilter(filter);
            if (hours.HasValue)
            {
                // Single on the pays and on the hourly lines means exactly one employee with
                // exactly one hourly wages line; anything else throws. Null hours keep what the
                // card gives.
                loaded.EmployeePayments.Single().Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Single().Hours = hours.Value;
            }
            // The loaded filter and pays are written into the container the save has emptied. Any
            // validation code fails the test.
            Assert.Empty(Save(context, c =>
            {
                c.Filter = loaded.Filter;
                c.EmployeePayments = loaded.EmployeePayments;
            }));
            // The result container lists the ids of the pays recorded. Single requires exactly
            // one.
            return context.ProcessPayrollResultContainer.EmployeePaymentEventIds.Single();
        }

        [Fact]
        public void ProcessPayrollWorksThePayOutFromTheCategoriesAndHoursAndRecordsIt()
        {
            // Two employees share the weekly frequency, so loading one by id and loading everyone
            // give different counts.
            var companyFile = Start.SignIn("PayRun");
            var employeeId = Employee(companyFile, "Nguyen", "nguyen@example.com");
            Employee(companyFile, "Other", "other@example.com");

            var context = Open<UI.Model.Context.ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll);
            // Works the pay out without recording it. Only the named employee's pay comes back.
            var pay = context.GetContainerObjectByFilter(Weekly(employeeId)).EmployeePayments.Single();
            Assert.Equal(38m, context.PayrollSettings.HoursInWorkWeek);
            // Gross is 38 x 30.00 = 1140.00. The 10% deduction is 114.00 and the 20% tax is
            // 228.00, leaving 1140 - 114 - 228 = 798.00 net.
            Assert.Equal(new[] { 1140m, 114m, 228m, 798m }, new[] { pay.GrossPay, pay.Deductions, pay.Tax, pay.NetPay });
            // An empty employee list loads both weekly employees.
            Assert.Equal(2, Open<UI.Model.Context.ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll).GetContainerObjectByFilter(Weekly()).EmployeePayments.Count);

            // 40 hours instead of the card's 38, so the stored figures differ from the loaded ones
            // checked above.
            var id = PayRun(companyFile, employeeId, 40m);
            var payEmployee = Open<PayEmployeeContext>(companyFile, UIViewType.PayEmployee);
            var stored = payEmployee.GetContainerObject(id).EmployeePaymentEvent;
            // Gross is 40 x 30.00 = 1200.00, with 120.00 deducted, 240.00 withheld and 840.00 net.
            // Amount is the net actually paid.
            Assert.Equal(new[] { 1200m, 120m, 240m, 840m, 840m }, new[] { stored.GrossPay, stored.Deductions, stored.Tax, stored.NetPay, stored.Amount.Value });
            Assert.Equal(PayDay, stored.DateOccurred);
            Assert.Equal(employeeId, stored.CardId);
            // The test expects a pay recorded through this screen to carry no STP pay run status.
            Assert.Equal(StpPayRunStatus.None, payEmployee.GetStpPayRunStatus(id, null));
            // The pay screen reads the flags the event keeps in its properties and the statement text of its
            // bank allocations; a pay to a card with no bank allocations stores neither.
            var shown = new UIEmployeePaymentEvent(stored);
            shown.SetContext(payEmployee);
            Assert.False(shown.IsTaxInclusive);
            Assert.Null(shown.StatementText);
            // The screen's three bank allocation slots start empty; a copied 30-hour line is a new line of 30 hours on the same category and account.
            var allocations = new UIEmployeePaymentEventAllocations();
            allocations.SetContext(payEmployee);
            Assert.All(new[] { allocations.PaymentAllocation1, allocations.PaymentAllocation2, allocations.PaymentAllocation3 }, a => Assert.True(a.IsEmpty));
            Assert.Empty(allocations.ValidationResults());
            // Hours are changed on the facade after the pay was recorded. Nothing is saved from
            // here on.
            var hourly = shown.PaymentEventLines.OfType<UIEmployeePaymentEventHourlyWagesLine>().Single();
            hourly.Hours = 30m;
            var copy = hourly.Clone();
            Assert.NotSame(hourly.BusinessObject, copy.BusinessObject);
            Assert.Equal((30m, hourly.BusinessObject.HourlyWagesPayrollCategoryId, hourly.BusinessObject.AccountId), (copy.BusinessObject.Hours, copy.BusinessObject.HourlyWagesPayrollCategoryId, copy.BusinessObject.AccountId));

            // The reversal is only built, not saved. It is flagged as a reversal and carries the
            // 840.00 net negated.
            var reversal = Open<PayEmployeeContext>(companyFile, UIViewType.PayEmployee).GetReversalContainerObject(id).EmployeePaymentEvent;
            Assert.True(reversal.IsReversal);
            Assert.Equal(-840m, reversal.Amount.Value);
        }

        /// <summary>
        /// A super expense category at the percentage of the wages, exempt from the wage category
        /// with the description given, saved on the category screen.
        /// </summary>
        internal static int SuperCategory(IUICompanyFile companyFile, string name, decimal percentage, string exempt = null)
        {
            // The container comes from the super-expense factory, and its category is wrapped in
            // the facade the screen uses.
            var categories = Open<SuperannuationPayrollCategoryContext>(companyFile, UIViewType.SuperPayrollCategories);
            var super = new UISuperannuationExpensePayrollCategory(categories.GetNewSuperannuationExpenseServiceContainerObject().SuperannuationPayrollCategory);
            super.SetContext(categories);
            super.CategoryName = name;
            super.CalculationBasisPercentage = percentage;
            // Rows whose description equals exempt are ticked, and the list is then assigned back
            // through the setter. With exempt null, only rows with a null description would match.
            var rows = super.ExemptList;
            foreach (var row in rows.Where(r => r.Description == exempt))
            {
                row.Selected = true;
            }
            super.ExemptList = rows;
            Assert.Empty(Save(categories, c => ((SuperannuationPayrollCategoryContainer)c).SuperannuationPayrollCategory = super.BusinessObject));
            // Id is read from the facade after the save.
            return super.Id;
        }

        /// <summary>
        /// Sets up a pay on the basis and frequency from the tax-free-threshold table (the first
        /// one seeded) for a 38 h week: an hourly one at the rate, a salaried one at the salary.
        /// </summary>
        private static Action<UIEmployeePayrollDetails> TaxFreeThreshold(EmployeePayBasis basis, FrequencyOfPay frequency, decimal rateOrSalary) => details =>
        {
            // Both bases get a 38 h week, which the hand working in the tax table test assumes.
            details.BusinessObject.PayFrequency = frequency;
            details.BusinessObject.WeeklyPayPeriodHours = 38m;
            details.PayBasis = basis;
            // Table id 1 is the tax-free-threshold table that the test's summary works from.
            details.TaxTableId = 1;
            // Hourly pays take the figure as the hourly rate. Any other basis takes it as the
            // annual salary.
            if (basis == EmployeePayBasis.Hourly)
            {
                details.HourlyRate = rateOrSalary;
            }
            else
            {
                details.AnnSalary = rateOrSalary;
            }
        };

        /// <summary>
        /// By hand, from the tax-free-threshold scale (x: weekly earnings in dollars plus 99 cents,
        /// tax 0.32 x - 176.5769 to the dollar): 38 h at $34.50 a week is 1311.00, its 1.5%
        /// deduction 19.665 rounds up to 19.67, tax at x = 1311.99 is 243.26, so 243, net 1048.33,
        /// 11.5% super 150.765 rounds up to 150.77. $78,000 a year is 3000.00 a fortnight, its
        /// deduction 45.00, tax twice the weekly at x = 1500.99 (303.74, so 304) is 608, net
        /// 2347.00, super 345.00.
        /// </summary>
        [Fact]
        public void ProcessPayrollWithholdsByTheTaxTableAndRoundsHalfCentsUp()
        {
            var companyFile = Start.SignIn("PayRunTaxTable");
            // One 11.5% super category, shared by both employees.
            var super = new[] { SuperCategory(companyFile, "Superannuation Guarantee", 11.5m) };
            // A 1.5% deduction in place of the default 10%.
            var hourlyId = Employee(companyFile, "Hourly", "hourly@example.com", super, TaxFreeThreshold(EmployeePayBasis.Hourly, FrequencyOfPay.Weekly, 34.50m), 1.5m);
            var salariedId = Employee(companyFile, "Salaried", "salaried@example.com", super, TaxFreeThreshold(EmployeePayBasis.Salary, FrequencyOfPay.Fortnightly, 78000m), 1.5m);
            // Null hours keep the 38 the pay setup implies.
            var hourlyPay = PayRun(companyFile, hourlyId, null);
            // The salaried employee is fortnightly, so this run is fortnightly too. The period
            // bounds still come from Weekly.
            var salariedPay = PayRun(companyFile, salariedId, null, FrequencyOfPay.Fortnightly);

            // Reads each recorded pay back through a fresh pay employee context. The last figure
            // requires exactly one super line.
            decimal[] Figures(int id)
            {
                var pay = Open<PayEmployeeContext>(companyFile, UIViewType.PayEmployee).GetContainerObject(id).EmployeePaymentEvent;
                return new[] { pay.GrossPay, pay.Deductions, pay.Tax, pay.NetPay, pay.Amount.Value, pay.Lines.OfType<IEmployeePaymentEventSuperannuationExpenseLine>().Single().Amount.Value };
            }
            // Net 1311.00 - 19.67 - 243.00 = 1048.33 is also the amount paid. The 150.765 of super
            // rounds half up to 150.77.
            Assert.Equal(new[] { 1311m, 19.67m, 243m, 1048.33m, 1048.33m, 150.77m }, Figures(hourlyPay));
            // 78000 / 26 = 3000.00 a fortnight. The deduction is 1.5% = 45.00, tax is 2 x 304 =
            // 608, net is 3000 - 45 - 608 = 2347.00 and super at 11.5% is 345.00.
            Assert.Equal(new[] { 3000m, 45m, 608m, 2347m, 2347m, 345m }, Figures(salariedPay));
        }

        [Fact]
        public void ProcessPayrollRefusesARunWithNobodyToPayNegativeHoursOrANegativeNetPay()
        {
            // The only employee is weekly, so a monthly filter loads no pays.
            var companyFile = Start.SignIn("PayRunRules");
            var employeeId = Employee(companyFile, "Rules", "rules@example.com");
            var context = Open<UI.Model.Context.ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll);
            var nobody = context.GetContainerObjectByFilter(new ProcessPayrollFilter { PaymentFrequency = FrequencyOfPay.Monthly, PaymentDate = PayDay });
            Assert.Empty(nobody.EmployeePayments);
            // A run that pays nobody: the screen is told on the pay run as a whole, and going on
            // past the message still records nothing.
            context.SetContainerContents += args => ((IProcessPayrollContainer)args.Container).Filter = nobody.Filter;
            // Proceed is true here: the user goes on past the message, yet the save still throws
            // and records nothing.
            IList<IUIValidationResult> refused = null;
            context.ProcessValidationMessages += args => { refused = args.ValidationMessages; args.Proceed = true; };
            // One counter for this run and both negative-hours runs. The final check needs all
            // three to report no success.
            var successes = 0;
            context.ProcessContainerSuccess += args => successes++;
            Assert.Throws<HuxleyApplicationException>(() => context.ProcessContainerObject());
            // A message about the whole run names the pay run facade with an empty property name,
            // unlike the field messages below.
            Assert.Equal(new[] { (typeof(UI.Model.Facades.Payroll.ProcessPayroll.ARLive.UIPayRun), string.Empty, (int)RuleCode.NoEmployees) },
                refused.Select(m => (m.UIObject.GetType(), m.PropertyName, m.PrimaryCode)));
            // The context keeps no pay run after the refusal.
            Assert.Null(context.PayRun);

            // Negative hours: the screen is told on the line's hours and the pay's amount; nothing is
            // recorded and nothing is reported saved, whether the user stops or goes on.
            foreach (var proceed in new[] { false, true })
            {
                // Each round opens a fresh context, so handlers from the previous round don't run
                // again.
                var run = Open<UI.Model.Context.ProcessPayrollContext>(companyFile, UIViewType.ProcessPayroll);
                var loaded = run.GetContainerObjectByFilter(Weekly(employeeId));
                // -2 h x 30.00 is -60.00 gross, which is why the pay's amount is refused as well
                // as the hours.
                loaded.EmployeePayments.Single().Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Single().Hours = -2m;
                run.SetContainerContents += args =>
                {
                    ((IProcessPayrollContainer)args.Container).Filter = loaded.Filter;
                    ((IProcessPayrollContainer)args.Container).EmployeePayments = loaded.EmployeePayments;
                };
                IList<IUIValidationResult> messages = null;
                run.ProcessValidationMessages += args => { messages = args.ValidationMessages; args.Proceed = proceed; };
                run.ProcessContainerSuccess += args => successes++;
                // ThrowsAny is used because both the stop and the go-on paths only have to throw,
                // not throw a particular type.
                Assert.ThrowsAny<Exception>(() => run.ProcessContainerObject());
                // Two messages in this order: the hourly line's Hours first, then the pay's
                // Amount.
                Assert.Equal(new[] { (typeof(UIEmployeePaymentEventHourlyWagesLine), "Hours", (int)RuleCode.HoursOutOfRange), (typeof(UIEmployeePaymentEvent), "Amount", (int)RuleCode.NegativeNetPay) },
                    messages.Select(m => (m.UIObject.GetType(), m.PropertyName, m.PrimaryCode)));
                Assert.Null(run.PayRun);
            }
            Assert.Equal(0, successes);
            // The refused runs recorded no pay: the first one recorded is the next good run's.
            Assert.Equal(1, PayRun(companyFile, employeeId, 40m));
        }

        /// <summary>
        /// A 40 h pay at $30 withholds 120.00 and 240.00; the Cheque Account pays its net 840.00
        /// and then the 360.00 of liabilities, which their reversal puts back; reversing the pay
        /// leaves nothing owed and the account where it began. Neither category
        /// names an account, so the 1200.00 of wages go to the linked Wages &amp; Salaries and the
        /// 360.00 withheld to the linked Payroll Liabilities until it is paid.
        /// </summary>
        [Fact]
        public void PayLiabilitiesPayWhatThePaysWithheldOnce()
        {
            var companyFile = Start.SignIn("PayLiabilities");
            // The employee's defaults give a 10% deduction and 20% withholding.
            var employeeId = Employee(companyFile, "Liable", "liable@example.com");
            var payId = PayRun(companyFile, employeeId, 40m);
            var cheque = BankingTests.AccountId(companyFile, "Cheque Account");
            var accounts = new[] { cheque, BankingTests.AccountId(companyFile, "Wages & Salaries"), BankingTests.AccountId(companyFile, "Payroll Liabilities") };
            // The cheque account is down by the 840.00 net, wages are up by 1200.00 and the
            // liabilities hold 120.00 + 240.00 = 360.00.
            Assert.Equal(new[] { -840m, 1200m, 360m }, AccountsTests.Balances(companyFile, accounts));

            var context = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities);
            // A new container lists each unpaid liability. They are sorted before the check so it
            // doesn't depend on their order.
            var loaded = context.GetNewContainerObject();
            Assert.Equal(new[] { 120m, 240m }, loaded.Liabilities.Select(l => l.Amount).OrderBy(a => a));
            // No paying account is set yet, so the save raises Required and no event id is
            // reported.
            Assert.Contains((int)RuleCode.Required, Save(context, c => { c.PayLiabilityEvent = loaded.PayLiabilityEvent; c.ToPay = loaded.Liabilities.ToList(); }));
            Assert.Null(context.UpdatedId);

            // The account is set on the loaded event, and this same object is used by both saves
            // that follow.
            loaded.PayLiabilityEvent.AccountId = cheque;
            // A context with no liabilities chosen to pay. Even with the account set, Required is
            // the only code.
            var nothingToPay = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities);
            nothingToPay.GetNewContainerObject();
            Assert.Equal(new[] { (int)RuleCode.Required }, Save(nothingToPay, c => c.PayLiabilityEvent = loaded.PayLiabilityEvent));
            Assert.Null(nothingToPay.UpdatedId);
            // The save is repeated on the first context. Its first Save's handlers are still
            // attached and fill the same event and liability list.
            Assert.Empty(Save(context, c => { c.PayLiabilityEvent = loaded.PayLiabilityEvent; c.ToPay = loaded.Liabilities.ToList(); }));
            Assert.NotNull(context.UpdatedId);

            var again = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities);
            // Read back through another context by the id the save reported.
            var paid = new UIPayLiabilityEvent(again.GetContainerObject(context.UpdatedId.Value).PayLiabilityEvent);
            paid.SetContext(again);
            // One event pays both lines: 120.00 + 240.00 = 360.00.
            Assert.Equal(360m, paid.Amount.Value);
            Assert.Equal(PayLiabilityType.Deduction, paid.LinesType);
            Assert.Empty(again.GetNewContainerObject().Liabilities);
            Assert.Equal(1, again.IsLinesToEventDeleted(new List<int> { 99 }));
            // The cheque account is down by both the net pay and the liability payment: -(840 +
            // 360) = -1200.00.
            Assert.Equal(-(840m + 360m), again.SetupAccountPropertiesById(cheque).AccountBalance.CurrentBalance.Value);
            // Wages stay at 1200.00 and Payroll Liabilities is cleared to 0.
            Assert.Equal(new[] { -1200m, 1200m, 0m }, AccountsTests.Balances(companyFile, accounts));

            // The reversal is built from the saved event's id and carries the 360.00 negated.
            var reversal = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities).GetReversalContainerObjectById(context.UpdatedId.Value);
            Assert.Equal(-360m, reversal.PayLiabilityEvent.Amount.Value);
            var reverse = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities);
            Assert.Empty(Save(reverse, c => c.PayLiabilityEvent = reversal.PayLiabilityEvent));
            var reversed = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities);
            // Once the reversal is saved, the two liabilities are owed again and the cheque
            // account is back to the net pay alone.
            Assert.Equal(2, reversed.GetNewContainerObject().Liabilities.Count);
            Assert.Equal(-840m, reversed.SetupAccountPropertiesById(cheque).AccountBalance.CurrentBalance.Value);

            // Reversing the pay itself removes the liabilities and returns the cheque account to
            // 0.
            ReversePay(companyFile, payId);
            var none = Open<PayLiabilitiesContext>(companyFile, UIViewType.PayLiabilities);
            Assert.Empty(none.GetNewContainerObject().Liabilities);
            Assert.Equal(0m, none.SetupAccountPropertiesById(cheque).AccountBalance.CurrentBalance.Value);
        }

        /// <summary>
        /// By hand: a new employee starts on the first tax table (tax-free threshold); paid 75 h at
        /// $30 today, gross 2250.00, the 10% deduction 225.00 and at x = 2250.99 tax 0.32 x less
        /// 176.5769 = 543.74, so 544; the Base Salary line pays 0. The card's pay history for the
        /// payroll year shows them; once the pay is reversed, nothing.
        /// </summary>
        [Fact]
        public void TheCardsPayHistoryHoldsWhatThePaysOfThePayrollYearPaidWithheldAndDeducted()
        {
            var companyFile = Start.SignIn("PayHistory");
            // The pay action sets no withholding variation, so tax comes from the card's tax
            // table, not a flat 20%.
            var employeeId = Employee(companyFile, "History", "history@example.com", pay: details =>
            {
                details.PayBasis = EmployeePayBasis.Hourly;
                details.HourlyRate = 30m;
                details.PayFrequency = FrequencyOfPay.Weekly;
            });
            // Paid today so the pay falls in the current payroll year that the history filter
            // covers. 75 h x 30.00 = 2250.00.
            var payId = PayRun(companyFile, employeeId, 75m, paymentDate: DateTime.Today);

            (PayrollCategoryType, int?, decimal)[] History()
            {
                // Opens the card the way the card screen does and reads its category registers for
                // the payroll year to date.
                using (var context = (CardContext)companyFile.GetNewContext(UIViewType.Card))
                {
                    context.GetContainerObjectByType(CardType.Employee, employeeId);
                    var details = new UIEmployeePayrollDetails(context.GetEmployeePayrollDetails(employeeId));
                    details.SetContext(context);
                    // No table was chosen, so the card starts on the tax-free-threshold table.
                    Assert.Equal("Tax Free Threshold", details.TaxTable.Description);
                    details.PayHistoryPeriod = PayrollReportPeriod.FiscalYearToDate;
                    return details.EmployeePayrollCategoryRegistersUIList.Select(r => (r.PayrollCategoryType, r.WageType, r.TotalRegistersAmountFiltered)).ToArray();
                }
            }
            // Rows: Base Hourly (wage type 1) 2250.00, Base Salary (wage type 0) 0.00, tax 544.00
            // and the 10% deduction 225.00.
            Assert.Equal(new[] { (PayrollCategoryType.Wage, (int?)1, 2250m), (PayrollCategoryType.Wage, 0, 0m), (PayrollCategoryType.Tax, null, 544m), (PayrollCategoryType.Deduction, null, 225m) }, History());
            ReversePay(companyFile, payId);
            // After the reversal only the tax and deduction rows remain, at 0.00. The wage rows
            // are no longer listed.
            Assert.Equal(new[] { (PayrollCategoryType.Tax, (int?)null, 0m), (PayrollCategoryType.Deduction, null, 0m) }, History());
        }

        /// <summary>
        /// Reverses the recorded pay on the pay employee screen.
        /// </summary>
        private static void ReversePay(IUICompanyFile companyFile, int id)
        {
            // The reversal is built and saved on the same context. A refused reversal fails the
            // test.
            var context = Open<PayEmployeeContext>(companyFile, UIViewType.PayEmployee);
            var reversal = context.GetReversalContainerObject(id).EmployeePaymentEvent;
            Assert.Empty(Save(context, c => c.EmployeePaymentEvent = reversal));
        }

        [Fact]
        public void PaySlipsAreEmailedToTheEmployeesAndShowInTheSentEmailLog()
        {
            var companyFile = Start.SignIn("PaySlips");
            var employeeId = Employee(companyFile, "Slip", "slip@example.com");
            // 38 hours, so the slip carries the default 798.00 net.
            PayRun(companyFile, employeeId, 38m);

            var context = Open<PrintPaySlipsAdvancedFiltersContext>(companyFile, UIViewType.PrintPaySlipsAdvancedFilters);
            // The filters container lists recorded pays with their net and the card's pay slip
            // email.
            var slip = context.GetContainerObject().EmployeePayments.Single();
            Assert.Equal(798m, slip.Amount);
            Assert.Equal("slip@example.com", slip.EmailAddress);
            var noAddress = Open<PrintPaySlipsAdvancedFiltersContext>(companyFile, UIViewType.PrintPaySlipsAdvancedFilters);
            noAddress.GetContainerObject();
            // A blank summary added to ToEmail is refused with Required and nothing else.
            Assert.Equal(new[] { (int)RuleCode.Required }, Save(noAddress, c => c.ToEmail.Add(StandIn.Record.Create<Presentation.API.PresentationEntities.IEmployeePaymentEventSummary>())));
            // The real slip goes out with a subject, which the log check below matches on.
            Assert.Empty(Save(context, c => { c.ToEmail.Add(slip); c.Subject = "Your pay slip"; }));

            var log = Open<SendEmailLogContext>(companyFile, UIViewType.SendEmailLog);
            // A range from today finds the one email. A range ending yesterday finds none.
            var sent = log.GetEmailLogProjections(new SentEmailLogContainer { FromDate = DateTime.Today }).Single();
            Assert.Equal("Your pay slip", sent.Subject);
            Assert.Equal(EmailResourceType.PaySlip, sent.EmailType);
            Assert.Equal("slip@example.com", sent.Recipients.Single().Email);
            Assert.Empty(log.GetEmailLogProjections(new SentEmailLogContainer { ToDate = DateTime.Today.AddDays(-1) }));
        }

        [Fact]
        public void PayTemplateShowsThePayOfTheStandardPayAndSuperChoiceListsTheEmployees()
        {
            var companyFile = Start.SignIn("PayTemplate");
            var employeeId = Employee(companyFile, "Template", "template@example.com");

            var context = Open<UI.Model.Context.PayEmployeeTemplateContext>(companyFile, UIViewType.PayEmployeeTemplate);
            var loaded = context.GetContainerObject(employeeId);
            // The template's net is the standard pay's 798.00.
            Assert.Equal(798m, loaded.EmployeePaymentTemplate.NetPay);
            // Only the payroll details are saved. At $40 an hour the template's gross becomes 38 x
            // 40.00 = 1520.00.
            loaded.EmployeePayrollDetails.HourlyRate = 40m;
            Assert.Empty(Save(context, c => c.EmployeePayrollDetails = loaded.EmployeePayrollDetails));
            var again = Open<UI.Model.Context.PayEmployeeTemplateContext>(companyFile, UIViewType.PayEmployeeTemplate);
            Assert.Equal(1520m, again.GetContainerObject(employeeId).EmployeePaymentTemplate.GrossPay);

            var choice = Open<PrintSuperannuationChoiceContext>(companyFile, UIViewType.PrintSuperannuationChoice);
            // The super choice list holds the only employee, by card name.
            Assert.Equal("Template", choice.GetContainerObject().Employees.Single().EmployeeName);
            // The test expects no advices waiting to be emailed.
            Assert.Empty(Open<PrintAdvicesEmailContext>(companyFile, UIViewType.PrintAdvicesEmail).GetContainerObject().EmailSummaries);
        }

        /// <summary>
        /// 12% of a 40 h pay at $30 is 144.00; a 2% top-up exempt from the base hourly wages adds
        /// nothing. The Cheque Account pays the net 840.00 and the super; the super goes to the linked
        /// Employer Expenses and, with the 360.00 withheld, to Payroll Liabilities until it is paid.
        /// Its reversal owes it again; the pay's reversal owes nothing.
        /// </summary>
        [Fact]
        public void PaySuperannuationPaysTheSuperOwedOnThePaysAsABatchManagePaymentsLists()
        {
            var companyFile = Start.SignIn("PaySuper");
            // The top-up is exempt from Base Hourly. Since the pay has only hourly wages, it works
            // out to nothing.
            var super = new[] { SuperCategory(companyFile, "Superannuation Guarantee", 12m), SuperCategory(companyFile, "Salary Sacrifice Top-up", 2m, "Base Hourly") };
            var employeeId = Employee(companyFile, "Saver", "saver@example.com", super);
            var payId = PayRun(companyFile, employeeId, 40m);

            var context = Open<PaySuperannuationContext>(companyFile, UIViewType.PaySuperannuation);
            // The pay super context gets a presenter before use, as the reversal context below
            // does too.
            context.SetPresenter(new StartTests.Presenter(companyFile));
            var loaded = context.GetNewContainerObject();
            // 12% of 1200.00 = 144.00, a single liability because the top-up owes nothing.
            Assert.Equal(new[] { 144m }, loaded.Liabilities.Select(l => l.Amount.Value));
            // No paying account is set yet, so Required comes back.
            Assert.Contains((int)RuleCode.Required, Save(context, c => { c.PaySuperannuationEvent = loaded.PaySuperannuationEvent; c.ToPay = loaded.Liabilities.ToList(); }));

            var cheque = BankingTests.AccountId(companyFile, "Cheque Account");
            loaded.PaySuperannuationEvent.AccountId = cheque;
            // The recap previews the journal without saving. Its one credit line is the 144.00
            // leaving the paying account.
            var recap = context.RecapJournalTransaction(new PaySuperannuationContainer { PaySuperannuationEvent = loaded.PaySuperannuationEvent, ToPay = loaded.Liabilities });
            Assert.Equal(144m, recap.JournalLines.Single(l => l.IsCredit).Amount.Value);
            Assert.Empty(Save(context, c => { c.PaySuperannuationEvent = loaded.PaySuperannuationEvent; c.ToPay = loaded.Liabilities.ToList(); }));
            // The save creates a batch payment of the 144.00.
            Assert.Equal(144m, context.BatchPayment.Amount);
            // Authorising is a separate step after the save. The batch is then marked authorised.
            context.AuthorisePayment();
            Assert.True(context.BatchPayment.IsAuthorised);

            var again = Open<PaySuperannuationContext>(companyFile, UIViewType.PaySuperannuation);
            // Read back by the batch's business event id.
            Assert.Equal(144m, again.GetContainerObject(context.BatchPayment.BusinessEventId).PaySuperannuationEvent.Amount.Value);
            Assert.Empty(Open<PaySuperannuationContext>(companyFile, UIViewType.PaySuperannuation).GetNewContainerObject().Liabilities);
            var accounts = new[] { "Wages & Salaries", "Employer Expenses", "Payroll Liabilities" }.Select(name => BankingTests.AccountId(companyFile, name));
            // Cheque is -(840 + 144), wages 1200.00, employer expenses 144.00, and liabilities the
            // 360.00 withheld, since the super is paid. Prepend puts cheque first to match the
            // expected order.
            Assert.Equal(new[] { -(840m + 144m), 1200m, 144m, 360m }, AccountsTests.Balances(companyFile, accounts.Prepend(cheque).ToArray()));

            var payments = Open<ManagePaymentsContext>(companyFile, UIViewType.ManagePayments);
            var batch = payments.GetContainerObject().BatchPayments.Single();
            Assert.Equal(144m, batch.Amount);
            // The status is wrapped in a new container holding just this batch.
            Assert.Equal("Authorised", payments.GetBatchPaymentStatus(new ManagePaymentsContainer { BatchPayments = { batch } }).Single().Status.DefaultMessage);

            // Reversing the super payment owes the 144.00 again; reversing the pay owes nothing.
            var reverse = Open<PaySuperannuationContext>(companyFile, UIViewType.PaySuperannuation);
            reverse.SetPresenter(new StartTests.Presenter(companyFile));
            // The reversal is built from the batch's business event id and saved on the same
            // context.
            var reversal = reverse.GetReversalContainerObjectById(context.BatchPayment.BusinessEventId).PaySuperannuationEvent;
            Assert.Empty(Save(reverse, c => c.PaySuperannuationEvent = reversal));
            Assert.Equal(new[] { 144m }, Open<PaySuperannuationContext>(companyFile, UIViewType.PaySuperannuation).GetNewContainerObject().Liabilities.Select(l => l.Amount.Value));
            // The reversal sends no batch: Manage Payments still lists only the payment's.
            Assert.Equal(new[] { 144m }, Open<ManagePaymentsContext>(companyFile, UIViewType.ManagePayments).GetContainerObject().BatchPayments.Select(b => b.Amount));
            ReversePay(companyFile, payId);
            Assert.Empty(Open<PaySuperannuationContext>(companyFile, UIViewType.PaySuperannuation).GetNewContainerObject().Liabilities);
        }

        /// <summary>
        /// Opens the employee's card on the card screen, lets the caller edit the card and its
        /// payroll details through their facades, and saves both.
        /// </summary>
        private static void EditCard(IUICompanyFile companyFile, int employeeId, Action<UIEmployee, UIEmployeePayrollDetails> edit)
        {
            // The context is disposed when the edit is saved.
            using (var context = Open<CardContext>(companyFile, UIViewType.Card))
            {
                var card = new UIEmployee((IEmployee)context.GetContainerObjectByType(CardType.Employee, employeeId).Card);
                card.SetContext(context);
                // The card facade is given the card service as its validator before the edit runs.
                card.SetValidator(context.CreateService<ICardService>());
                var details = new UIEmployeePayrollDetails(context.GetEmployeePayrollDetails(employeeId));
                details.SetContext(context);
                // The edit changes the live facades. Their business objects are what gets saved.
                edit(card, details);
                Assert.Empty(Save(context, c => { ((CardContainer)c).Card = card.BusinessObject; ((CardContainer)c).EmployeePayrollDetails = details.BusinessObject; }));
            }
        }

        /// <summary>
        /// A card paid by electronic funds 30% into BSB 062-000, account 12345678 (I Brennan) and the
        /// balance into 733-118, 40917722 is paid electronically without the banking details screen.
        /// By hand: 40 h at 34.00 = 1360.00, less 136.00 of union fees (10%) and 272.00 of PAYG (20%),
        /// is 952.00 net: 285.60 (30%) and the balance 666.40. The bank file sent from the Cheque
        /// Account (082-140, 556677889) pays each share into its account, 952.00 in two records.
        /// At 49.10 an hour 17.9 h (878.89 less 87.89 and 176.00) is 615.00, sent alone; its reversal
        /// waits to be sent, and sending it empties the Electronic Clearing Account.
        /// At 20%, 30% and the balance: 190.40, 285.60 and 476.00. 32.67 h (1110.78 less 111.08 and
        /// 222.00) is 777.70: at 33.33%, 33.33% and 33.34% 259.21, 259.21 and what is left, 259.28.
        /// At 29.25 an hour 37.25 h (1089.56 less 108.96 and 218.00) is 762.60: 40% is 305.04 and the
        /// balance 457.56; reversed before it is sent and sent with it, the reversal takes each share
        /// back from its own account: the file's total is the two lines' 0.00.
        /// </summary>
        [Fact]
        public void ACardPaidElectronicallyIsSentToItsBankAccountInTheBankFile()
        {
            var companyFile = Start.SignIn("CardBank");
            var employeeId = Employee(companyFile, "Brennan", "brennan@example.com");
            // The first allocation takes 30% into its own account. The second allocation's type
            // isn't set here, and the test expects it to take the rest.
            EditCard(companyFile, employeeId, (card, details) =>
            {
                details.HourlyRate = 34m;
                card.PaymentMethod = PayMethod.ElectronicFunds;
                card.NumberOfElectronicAccounts = NumberOfAllocationAccounts.Two;
                card.PayAllocation1.AllocationType = AllocationType.Percentage;
                card.PayAllocation1.AllocationAmount = 30m;
                card.PayAllocation1.BankingDetails.BankNumber = "062-000";
                card.PayAllocation1.BankingDetails.AccountNumber = "12345678";
                card.PayAllocation1.BankingDetails.AccountName = "I Brennan";
                card.PayAllocation2.BankingDetails.BankNumber = "733-118";
                card.PayAllocation2.BankingDetails.AccountNumber = "40917722";
            });
            // The Cheque Account is set to create bank files, with its own BSB and account number,
            // which the file carries as the trace account.
            var cheque = BankingTests.AccountId(companyFile, "Cheque Account");
            using (var accounts = Open<AccountContext>(companyFile, UIViewType.Account))
            {
                var account = AccountsTests.Facade(accounts, new UIAccount(accounts.GetContainerObject(cheque).Account), null);
                account.BankingDetails.CreateBankFile = true;
                account.BankingDetails.Bank.BankNumber = "082-140";
                account.BankingDetails.Bank.AccountNumber = "556677889";
                AccountsTests.Save<IAccountContainer>(accounts, c => ((AccountContainer)c).Account = account.BusinessObject);
            }
            // The card and the account are read back to check that both saves stored the banking
            // details.
            var saved = (IEmployee)Open<CardContext>(companyFile, UIViewType.Card).GetContainerObjectByType(CardType.Employee, employeeId).Card;
            var own = Open<AccountContext>(companyFile, UIViewType.Account).GetContainerObject(cheque).Account.BankingDetails.BankDetails;
            Assert.Equal(new object[] { PayMethod.ElectronicFunds, "062-000", "12345678", "I Brennan", "082-140", "556677889" },
                new object[] { saved.PaymentMethod, saved.PayAllocations[1].BankingDetails.BankNumber, saved.PayAllocations[1].BankingDetails.AccountNumber, saved.PayAllocations[1].BankingDetails.AccountName, own.BankNumber, own.AccountNumber });

            // Allocations are ordered by key, and each is wrapped in a facade to read its
            // calculated share.
            decimal[] Shares(int payId) => Open<PayEmployeeContext>(companyFile, UIViewType.PayEmployee).GetContainerObject(payId).EmployeePaymentEvent
                .EmployeePaymentEventAllocations.OrderBy(a => a.Key).Select(a => new UIEmployeePaymentEventAllocation(a.Value).CalculatedAmount).ToArray();
            // 952.00 x 30% = 285.60, leaving 952.00 - 285.60 = 666.40 for the second account.
            Assert.Equal(new[] { 285.60m, 666.40m }, Shares(PayRun(companyFile, employeeId, 40m)));
            // Ticks the waiting pays of the amounts on Prepare Electronic Payments and sends them from the Cheque Account in the direct credit format; the file's records.
            string[] Send(params decimal[] amounts)
            {
                var context = Open<PrepareElectronicPaymentsContext>(companyFile, UIViewType.PrepareElectronicPayments);
                var container = context.GetNewContainerObject();
                // Only summaries with an amount in the list are ticked. The Assert then requires
                // exactly those amounts, in the order given.
                var ticked = container.PrepareElectronicPaymentSummaries.Select(s => new UIPrepareElectronicPaymentSummary(s)).Where(s => amounts.Contains(s.Amount)).ToList();
                Assert.Equal(amounts, ticked.Select(s => s.Amount));
                // Each ticked pay becomes a selection of type, event id, card and amount. The
                // lines built from these are added to the cash payment.
                foreach (var line in context.GetNewLinesBySelectedIds(ticked.Select(s => Tuple.Create(ElectronicPaymentTypes.WagePayment, s.BusinessObject.Id, s.CardId, s.Amount)).ToList()).Values)
                {
                    container.CashPayment.Lines.Add(line);
                }
                container.CashPayment.AccountId = cheque;
                // Picks the direct credit format from the formats offered for this payment. Single
                // throws unless exactly one matches.
                var format = context.CreateService<IPaymentsService>(false).GetBankFormatOptions(container.CashPayment).Single(f => f.Type == BankFileFormats.CEMTEXDirectCreditPayment);
                Assert.Empty(Save(context, c => { c.CashPayment = container.CashPayment; c.FileExtension = format.FileExtension; }));
                // The buffer is read as ASCII and split on CRLF. Below, records[1] and [2] are the
                // detail records and records[3] the total.
                return System.Text.Encoding.ASCII.GetString(context.BankFileBuffer).Split(new[] { "\r\n" }, StringSplitOptions.None);
            }
            // A detail record a share: payee's BSB, account, cents and name, then the trace BSB and account; the total and count.
            var records = Send(952m);
            // Cents are zero-padded to ten digits: 285.60 is 0000028560 and 952.00 is 0000095200.
            // The count field 000002 matches the two detail records.
            Assert.Equal(new[] { "062-000", " 12345678", "0000028560", "I Brennan", "082-140", "556677889", "733-118 40917722", "0000066640", "0000095200", "000002" },
                new[] { records[1].Substring(1, 7), records[1].Substring(8, 9), records[1].Substring(20, 10), records[1].Substring(30, 32).TrimEnd(), records[1].Substring(80, 7), records[1].Substring(87, 9),
                    records[2].Substring(1, 16), records[2].Substring(20, 10), records[3].Substring(20, 10), records[3].Substring(74, 6) });
            // Only the rate changes, so the allocations stay at 30% and the balance.
            EditCard(companyFile, employeeId, (card, details) => details.HourlyRate = 49.10m);
            var alone = PayRun(companyFile, employeeId, 17.9m);
            // Only the 615.00 pay is ticked, so it goes out in a file of its own.
            Send(615m);
            ReversePay(companyFile, alone);
            // The reversal waits as -615.00 and goes out in its own file.
            Send(-615m);
            Assert.Equal(0m, AccountsTests.Balances(companyFile, BankingTests.AccountId(companyFile, "Electronic Clearing Account")).Single());

            EditCard(companyFile, employeeId, (card, details) =>
            {
                details.HourlyRate = 34m;
                card.NumberOfElectronicAccounts = NumberOfAllocationAccounts.Three;
                card.PayAllocation1.AllocationAmount = 20m;
                card.PayAllocation2.AllocationType = AllocationType.Percentage;
                card.PayAllocation2.AllocationAmount = 30m;
            });
            // 20% of 952.00 = 190.40 and 30% = 285.60. The balance is 952.00 - 476.00 = 476.00.
            Assert.Equal(new[] { 190.40m, 285.60m, 476.00m }, Shares(PayRun(companyFile, employeeId, 40m)));
            EditCard(companyFile, employeeId, (card, details) =>
            {
                // The third allocation changes from balance to 33.34%. The three percentages add
                // up to 100.
                card.PayAllocation1.AllocationAmount = 33.33m;
                card.PayAllocation2.AllocationAmount = 33.33m;
                card.PayAllocation3.AllocationType = AllocationType.Percentage;
                card.PayAllocation3.AllocationAmount = 33.34m;
            });
            // The third share takes what is left after the first two, so the rounding lands there:
            // 777.70 - 518.42 = 259.28.
            Assert.Equal(new[] { 259.21m, 259.21m, 259.28m }, Shares(PayRun(companyFile, employeeId, 32.67m)));

            EditCard(companyFile, employeeId, (card, details) =>
            {
                details.HourlyRate = 29.25m;
                card.NumberOfElectronicAccounts = NumberOfAllocationAccounts.Two;
                card.PayAllocation1.AllocationAmount = 40m;
                // Back to two accounts, the second set explicitly to take the balance.
                card.PayAllocation2.AllocationType = AllocationType.Balance;
            });
            var reversed = PayRun(companyFile, employeeId, 37.25m);
            Assert.Equal(new[] { 305.04m, 457.56m }, Shares(reversed));
            ReversePay(companyFile, reversed);
            // The pay and its reversal go out in one file. Detail records start with 1 and the
            // total record with 7.
            records = Send(762.60m, -762.60m);
            // Each share's BSB and account, credit (50) or debit (13) and cents; the total record's net, credits and debits.
            Assert.Equal(new[] { "062-000 1234567850 0000030504", "733-118 4091772250 0000045756", "062-000 1234567813 0000030504", "733-118 4091772213 0000045756", "000000000000000762600000076260" },
                records.Where(r => r.StartsWith("1")).Select(r => r.Substring(1, 16) + r.Substring(18, 2) + " " + r.Substring(20, 10)).Concat(new[] { records.Single(r => r.StartsWith("7")).Substring(20, 30) }));
        }

        /// <summary>
        /// By hand: the card's hourly line on job 800 pays 38 h x 30.00 = 1140.00 on the job; the
        /// same pay cut to 20 h pays 600.00, all of it on the job: 1740.00 of wages, all on the job.
        /// </summary>
        [Fact]
        public void TheJobOnTheCardsPayLineIsCarriedOntoThePayAndFollowsTheLine()
        {
            var companyFile = Start.SignIn("CardJob");
            // The job numbered 800 is created before the employee's card refers to it.
            var job = JobsTests.NewJob(companyFile, "800", "Kitchens", false);
            var employeeId = Employee(companyFile, "Keane", "keane@example.com");
            // The job goes on the card's single hourly line. Single throws unless there is exactly
            // one.
            EditCard(companyFile, employeeId, (card, details) => details.StandardPayList.OfType<UIEmployeePayrollDetailsHourlyLine>().Single().Job = job);
            // The job's expense balance and the Wages & Salaries balance. Every wage lands on the
            // job, so the two move together.
            decimal[] Balances() => new[] { Open<BalancesJobContext>(companyFile, UIViewType.BalancesJob).GetBalancesJobContainer(job.Id).JobSummary.CurrentBalanceExpenses,
                AccountsTests.Balances(companyFile, BankingTests.AccountId(companyFile, "Wages & Salaries")).Single() };
            // Null hours keep the card's 38: 38 x 30.00 = 1140.00.
            PayRun(companyFile, employeeId, null);
            Assert.Equal(new[] { 1140m, 1140m }, Balances());
            // 20 x 30.00 = 600.00, so 1140 + 600 = 1740.00 in total.
            PayRun(companyFile, employeeId, 20m);
            Assert.Equal(new[] { 1740m, 1740m }, Balances());

            // On the pay run, the template's 1140 line cut to 600 by its amount takes its job allocation with it.
            var context = Open<UI.Model.Context.ARLive.ProcessPayrollContext>(companyFile, UIViewType.ARLiveProcessPayroll);
            // No timesheet selections, so the templates come from the cards' standard pay.
            context.StartPayRun(WeeklyPayRun(), new List<ITimesheetEntryCalculationProjection>());
            context.RebuildEmployeePayrollTemplates();
            var container = context.GetContainerObject();
            var templates = Open<UI.Model.Context.ARLive.PayEmployeeTemplateContext>(companyFile, UIViewType.ARLivePayEmployeeTemplate);
            var template = new UIEmployeePaymentTemplate(container.EmployeePaymentTemplates.Single());
            template.SetContext(templates);
            template.SetReferenceDataContainer(container.ReferenceDataContainer);
            var line = template.PaymentTemplateLines.OfType<UIEmployeePaymentTemplateHourlyWagesLine>().Single();
            Assert.Equal(1140m, line.Amount);
            // Changing the line's amount carries its job allocation to the same 600.00.
            line.Amount = 600m;
            Assert.Equal(600m, line.JobAllocationList.Single().Amount.Value);
            // The template is worked out again from the changed line before the run is executed.
            templates.CalculateAmount(container.PayRun, container.ReferenceDataContainer, template.BusinessObject, line.BusinessObject);
            // An empty result is what the test expects from a run that records cleanly.
            Assert.Empty(context.ExecutePayRun(container.EmployeePaymentTemplates, PayDay, null, Guid.NewGuid()));
            // 1740 + 600 = 2340.00, all of it on the job.
            Assert.Equal(new[] { 2340m, 2340m }, Balances());
        }

        [Fact]
        public void ARLivePayRunBuildsTemplatesRecalculatesThemKeepsADraftAndRecordsThePays()
        {
            var companyFile = Start.SignIn("ARLivePayRun");
            var employeeId = Employee(companyFile, "Live", "live@example.com");
            var banking = Open<BankingDetailsTemplateContext>(companyFile, UIViewType.BankingDetailsTemplate);
            var allocation = new UIEmployeePaymentTemplateAllocation(ARLiveDynamicType<IEmployeePaymentTemplateAllocation>.NewInstance())
                { BankingDetails = new UIBankingDetails(ARLiveDynamicType<IBankingDetails>.NewInstance()) { AccountNumber = "12345678" } };
            // Before the run, the employee is switched to electronic payment, with allocation 1
            // holding account number 12345678.
            banking.UpdateEmployeePaymentDetails(employeeId, PayMethod.ElectronicFunds, new Dictionary<int, IEmployeePaymentTemplateAllocation> { { 1, allocation.BusinessObject } });

            var parameters = WeeklyPayRun();
            var context = Open<UI.Model.Context.ARLive.ProcessPayrollContext>(companyFile, UIViewType.ARLiveProcessPayroll);
            context.StartPayRun(parameters, new List<ITimesheetEntryCalculationProjection>());
            // The templates are built after StartPayRun has taken the parameters. There is one
            // template here, as there is one weekly employee.
            context.RebuildEmployeePayrollTemplates();
            Assert.True(context.HasActivePayRun);
            var container = context.GetContainerObject();
            var template = container.EmployeePaymentTemplates.Single();
            // The defaults give the template 798.00 net.
            Assert.Equal(798m, template.NetPay);
            Assert.Equal(PaymentMethodEmployee.ElectronicPayment, template.PaymentMethod);
            Assert.Equal("12345678", template.EmployeePaymentTemplateAllocations[1].BankingDetails.AccountNumber);

            var hourly = template.Lines.OfType<IEmployeePaymentTemplateHourlyLine>().Single();
            // The hours are changed on the template line, and CalculateHours then works the pay
            // out again from them.
            hourly.Hours = 40m;
            var templates = Open<UI.Model.Context.ARLive.PayEmployeeTemplateContext>(companyFile, UIViewType.ARLivePayEmployeeTemplate);
            var calculated = templates.CalculateHours(container.PayRun, container.ReferenceDataContainer, template, hourly);
            // 40 h gives 840.00 net, and the single electronic allocation takes all of it.
            Assert.Equal(new[] { 840m, 840m }, new[] { calculated.NetPay, calculated.EmployeePaymentEventAllocations[1].CalculatedAmount });

            // Saves the draft with the ticked employee ids. A new context that loads it finds the
            // run active and those ids ticked.
            context.SavePayRunDocument(new[] { employeeId });
            var resumed = Open<UI.Model.Context.ARLive.ProcessPayrollContext>(companyFile, UIViewType.ARLiveProcessPayroll);
            resumed.LoadPayRunDocument();
            Assert.True(resumed.HasActivePayRun);
            Assert.Equal(new[] { employeeId }, resumed.GetContainerObject().PayRunUIOnlyData.CheckedEmployeeIds);
            // STP checks on the templates. The test expects exactly one message, about the missing
            // tax file number.
            var stp = resumed.PayrunDataValidationForStp(container.EmployeePaymentTemplates, resumed.GetContainerObject(), PayDay, null, Guid.NewGuid()).Single();
            Assert.Equal("Live - Payee Tax File Number Error: The employee has no tax file number (ATO error code: 1017)", stp.Text);

            // The run is executed from the resumed container's templates, not the first context's.
            Assert.Empty(resumed.ExecutePayRun(resumed.GetContainerObject().EmployeePaymentTemplates, PayDay, null, Guid.NewGuid()));
            var summary = resumed.PayRunSummary.Single();
            // One electronic payment of 840.00 in the summary. The pay slip list shows the same
            // amount.
            Assert.Equal(new object[] { PaymentMethodEmployee.ElectronicPayment, 1, 840m }, new object[] { summary.PaymentMethod, summary.TotalCount, summary.TotalAmount });
            Assert.Equal(840m, Open<PrintPaySlipsAdvancedFiltersContext>(companyFile, UIViewType.PrintPaySlipsAdvancedFilters).GetContainerObject().EmployeePayments.Single().Amount);
            // Deleting the draft leaves nothing to load. Executing without an active run then
            // throws InvalidOperationException.
            resumed.DeletePayRunDocument();
            var fresh = Open<UI.Model.Context.ARLive.ProcessPayrollContext>(companyFile, UIViewType.ARLiveProcessPayroll);
            fresh.LoadPayRunDocument();
            Assert.False(fresh.HasActivePayRun);
            Assert.Throws<InvalidOperationException>(() => fresh.ExecutePayRun(new List<IEmployeePaymentTemplate>(), PayDay, null, Guid.NewGuid()));
        }

        [Fact]
        public void ARLivePayRunPaysEachEmployeesUnpaidTimesheetHoursInThePayPeriodOnce()
        {
            var companyFile = Start.SignIn("PayRunTimesheets");
            var employeeId = Employee(companyFile, "Hours", "hours@example.com");
            // Hours on the seeded Base Hourly wages (id 2), the employee's hourly line.
            ITimesheetEntry Entry(int employee, int day, decimal hours, decimal paid) => StandIn.Record.Create<ITimesheetEntry>(new Dictionary<string, object>
                { { "EmployeeId", employee }, { "Date", PayDay.AddDays(day) }, { "Hours", hours }, { "HoursPaid", paid }, { "HourlyWagesPayrollCategoryId", 2 } });
            var timesheets = Open<TimesheetEntryContext>(companyFile, UIViewType.TimesheetEntry);
            timesheets.GetTimesheetContainer(employeeId, PayDay.AddDays(-6), PayDay);
            // Days are counted from the pay day: -2 (8 h, 3 already paid), 0 (7.5 h), -9 (before
            // the period, which starts at -6), and a fully paid 4 h entry for card id 6.
            Assert.Empty(Save(timesheets, c => ((TimesheetEntryContainer)c).TimesheetEntries = new[] { Entry(employeeId, -2, 8m, 3m), Entry(employeeId, 0, 7.5m, 0m), Entry(employeeId, -9, 6m, 0m), Entry(6, -1, 4m, 4m) }));

            var parameters = WeeklyPayRun();
            var context = Open<UI.Model.Context.ARLive.ProcessPayrollContext>(companyFile, UIViewType.ARLiveProcessPayroll);
            // Unpaid hours in the period for this employee are (8 - 3) + 7.5 = 12.5. The day -9
            // entry is outside the period and the fully paid entry adds nothing.
            var summary = context.LoadTimeSheets(parameters).PayrollTimesheetSummaries.Single();
            Assert.Equal(new object[] { employeeId, 12.5m }, new object[] { summary.EmployeeId, summary.Hours });

            // 12.5 hours at $30 are 375.00, less the 10% deduction (37.50) and 20% tax (75.00).
            var selection = ARLiveDynamicType<ITimesheetEntryCalculationProjection>.NewInstance();
            selection.EmployeeId = employeeId;
            selection.PayrollCategoryId = 2;
            selection.Hours = summary.Hours;
            // The selection puts the 12.5 hours on category 2 for the run.
            context.StartPayRun(parameters, new List<ITimesheetEntryCalculationProjection> { selection });
            context.RebuildEmployeePayrollTemplates();
            // 375.00 - 37.50 - 75.00 = 262.50.
            Assert.Equal(262.50m, context.GetContainerObject().EmployeePaymentTemplates.Single().NetPay);
            Assert.Empty(context.ExecutePayRun(context.GetContainerObject().EmployeePaymentTemplates, PayDay, null, Guid.NewGuid()));

            // After the run no unpaid hours remain in the period.
            Assert.Empty(Open<UI.Model.Context.ARLive.ProcessPayrollContext>(companyFile, UIViewType.ARLiveProcessPayroll).LoadTimeSheets(parameters).PayrollTimesheetSummaries);
            var entries = Open<TimesheetEntryContext>(companyFile, UIViewType.TimesheetEntry).GetTimesheetContainer(employeeId, PayDay.AddDays(-9), PayDay).TimesheetEntries;
            // In date order: the day -9 entry is still unpaid, the day -2 entry is now paid in
            // full at 8, and the pay day entry at 7.5.
            Assert.Equal(new[] { 0m, 8m, 7.5m }, entries.Select(e => e.HoursPaid));
        }
    }
}
