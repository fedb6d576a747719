// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Works out an employee's pay for one period from their standard pay: a salaried employee's
    /// base salary line is the period's share of the annual salary, other salary lines their own
    /// amount, hourly lines are hours times the rate, deductions
    /// follow their category's basis, tax follows the employee's tax table (or withholding
    /// variation rate) and super follows its category. Deduction and tax lines hold negative
    /// amounts, so the wage, deduction and tax lines add up to the net pay; super is the
    /// employer's and stays out of it. Money rounds half away from zero to the cent.
    /// </summary>
    public static class PayRunCalculation
    {
        /// <summary>
        /// The employee pay frequency a pay run's payment frequency pays; a one-time or quarterly
        /// run matches none.
        /// </summary>
        public static FrequencyOfPay ToFrequencyOfPay(EmployeePaymentFrequency frequency)
        {
            switch (frequency)
            {
                case EmployeePaymentFrequency.Weekly: return FrequencyOfPay.Weekly;
                case EmployeePaymentFrequency.Fortnightly: return FrequencyOfPay.Fortnightly;
                case EmployeePaymentFrequency.TwiceMonthly: return FrequencyOfPay.TwiceAMonth;
                case EmployeePaymentFrequency.Monthly: return FrequencyOfPay.Monthly;
                default: return FrequencyOfPay.None;
            }
        }

        /// <summary>
        /// The payroll details of the employees a run pays: the chosen ones, or with none chosen
        /// every current employee paid at the frequency.
        /// </summary>
        public static IEnumerable<IEmployeePayrollDetails> EmployeesToPay(CompanyFileData data, IList<int> employeeIds, FrequencyOfPay frequency)
        {
            var chosen = employeeIds ?? new List<int>();
            return data.List<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem)
                .Where(d => chosen.Count > 0 ? chosen.Contains(EmployeeOf(d)) : d.PayFrequency == frequency && d.TerminationDate == null);
        }

        public static int PeriodsPerYear(FrequencyOfPay frequency)
        {
            switch (frequency)
            {
                case FrequencyOfPay.Weekly: return 52;
                case FrequencyOfPay.Fortnightly: return 26;
                case FrequencyOfPay.TwiceAMonth: return 24;
                default: return 12;
            }
        }

        /// <summary>
        /// A new pay for the employee whose details are given, with its lines worked out.
        /// </summary>
        public static IEmployeePaymentEvent NewPayment(CompanyFileData data, IEmployeePayrollDetails details, FrequencyOfPay frequency, DateTime paymentDate, DateTime start, DateTime end, bool template = false)
        {
            var employeeId = EmployeeOf(details);
            var card = data.Get<ICard>(CardService.Cards, employeeId);
            var payment = Record.Create<IEmployeePaymentEvent>(new Dictionary<string, object>
            {
                { nameof(IEmployeePaymentEvent.CardId), (int?)employeeId },
                { nameof(IEmployeePaymentEvent.DateOccurred), paymentDate },
                { nameof(IEmployeePaymentEvent.PayPeriodStart), start },
                { nameof(IEmployeePaymentEvent.PayPeriodEnd), end },
                { nameof(IEmployeePaymentEvent.PaymentMethod), PaymentMethodEmployee.Cheque },
                { nameof(IEmployeePaymentEvent.Memo), "Pay; " + card?.Name },
                { "Frequency", frequency },
                { nameof(IEmployeePaymentTemplate.EmployeeId), employeeId },
                { nameof(IEmployeePaymentTemplate.EmployeePaymentTemplateAllocations), new Dictionary<int, IEmployeePaymentTemplateAllocation>() },
            }, template ? new[] { typeof(IEmployeePaymentTemplate) } : new Type[0]);
            foreach (var standard in details.StandardPay)
            {
                var line = NewLine(data, details, standard, frequency, template);
                if (line != null)
                {
                    payment.Lines.Add(line);
                    // The standard line's job takes the whole line (Recalculate keeps it so).
                    var jobId = Record.Get<int?>(standard, "JobId");
                    if (jobId > 0 && line is IEmployeePaymentEventFinancialLine financial)
                    {
                        financial.JobAllocationList.Add(Record.Create<IEmployeePaymentTemplateFinancialLineJobAllocation>(new Dictionary<string, object> { { "JobId", jobId.Value } }));
                    }
                }
            }
            // Paid as the card says, or as the payroll banking details screen stored for the employee,
            // into the bank accounts either holds.
            var payMethod = (card as IEmployee)?.PaymentMethod;
            var allocations = (card as IEmployee)?.PayAllocations.ToDictionary(a => a.Key, a => (object)a.Value) ?? new Dictionary<int, object>();
            var paymentDetails = data.Find<object>(SetType.EmployeePaymentDetails, d => Record.Get<int>(d, "EmployeeId") == employeeId);
            if (paymentDetails != null)
            {
                payMethod = Record.Get<PayMethod>(paymentDetails, "PayMethod");
                allocations = (Record.Get<IDictionary<int, IEmployeePaymentTemplateAllocation>>(paymentDetails, "Allocations") ?? new Dictionary<int, IEmployeePaymentTemplateAllocation>()).ToDictionary(a => a.Key, a => (object)a.Value);
            }
            payment.PaymentMethod = payMethod == PayMethod.ElectronicFunds ? PaymentMethodEmployee.ElectronicPayment : PaymentMethodEmployee.Cheque;
            foreach (var allocation in allocations)
            {
                payment.EmployeePaymentEventAllocations[allocation.Key] = Record.Project<IEmployeePaymentEventAllocation>(allocation.Value);
                if (payment is IEmployeePaymentTemplate paymentTemplate)
                {
                    paymentTemplate.EmployeePaymentTemplateAllocations[allocation.Key] = allocation.Value as IEmployeePaymentTemplateAllocation ?? Record.Project<IEmployeePaymentTemplateAllocation>(allocation.Value);
                }
            }
            // Paid from the linked account for its payment method.
            payment.AccountId = Ledger.DefaultAccount(data, payment.PaymentMethod == PaymentMethodEmployee.ElectronicPayment ? DefaultAccountSettingType.PayrollPaymentAccount : DefaultAccountSettingType.ChequeOutstandingAccount);
            Recalculate(data, payment);
            return payment;
        }

        /// <summary>
        /// Works the amounts out again from the lines' hours and the employee's details: wages
        /// first, then deductions and tax on the gross they give, then the bank accounts' shares.
        /// </summary>
        public static void Recalculate(CompanyFileData data, IEmployeePaymentEvent payment)
        {
            var details = Details(data, payment.CardId ?? 0);
            if (details == null)
            {
                return;
            }
            var frequency = Record.Get<FrequencyOfPay?>(payment, "Frequency") ?? details.PayFrequency;
            var periods = PeriodsPerYear(frequency);
            // An hourly line's amount is its hours times its rate; an amount edited on the line stands until they change.
            foreach (var hourly in payment.Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Where(h => Record.Get<decimal?>(h, "WorkedOut") != Money(h.Hours * h.Rate)))
            {
                hourly.Amount.Value = Money(hourly.Hours * hourly.Rate);
                Record.Set(hourly, "WorkedOut", (decimal?)hourly.Amount.Value);
            }
            var gross = Gross(payment);
            foreach (var deduction in payment.Lines.OfType<IEmployeePaymentEventDeductionLine>())
            {
                var category = data.Get<IDeductionPayrollCategory>(SetType.DeductionPayrollCategory, deduction.DeductionPayrollCategoryId);
                if (category != null)
                {
                    deduction.Amount.Value = -(category.CalculationBasis == DeductionCalculationBasis.Amount
                        ? category.CalculationBasisAmount
                        : Money(gross * category.CalculationBasisPercentage / 100m));
                }
            }
            foreach (var tax in payment.Lines.OfType<IEmployeePaymentEventTaxLine>())
            {
                tax.Amount.Value = -Tax(data, details, gross, periods);
            }
            foreach (var super in payment.Lines.OfType<IEmployeePaymentEventSuperannuationExpenseLine>())
            {
                var category = data.Get<ISuperannuationPayrollCategory>(SetType.SuperannuationExpensePayrollCategory, super.SuperannuationExpensePayrollCategoryId);
                super.Amount.Value = category == null ? 0m : Super(category, payment);
            }
            // A single job allocation is the whole line, as on a pay-run template's line.
            foreach (var line in payment.Lines.OfType<IEmployeePaymentEventFinancialLine>().Where(l => l.JobAllocationList.Count == 1))
            {
                line.JobAllocationList[0].Amount = BankingEvents.Amount(line.Amount.Value);
            }
            // The bank accounts take their shares of the net pay in key order: a percentage of it to
            // the cent, at most what is left, or the balance of what is left.
            var left = payment.NetPay;
            foreach (var allocation in payment.EmployeePaymentEventAllocations.OrderBy(a => a.Key).Select(a => a.Value))
            {
                allocation.CalculatedAmount = allocation.AllocationType == AllocationType.Percentage ? Math.Min(Money(payment.NetPay * allocation.AllocationAmount / 100m), Math.Max(0m, left))
                    : allocation.AllocationType == AllocationType.Balance ? Math.Max(0m, left) : 0m;
                left -= allocation.CalculatedAmount;
            }
        }

        public static decimal Money(decimal amount) => Math.Round(amount, 2, MidpointRounding.AwayFromZero);

        /// <summary>
        /// The super of a category on a pay: its percentage of the pay's wages (only its basis
        /// wage category's when it names one) or its fixed amount, at most its limit; wage
        /// categories it is exempt from count for neither.
        /// </summary>
        public static decimal Super(ISuperannuationPayrollCategory category, IEmployeePaymentEvent payment)
        {
            decimal Wages(int? wageCategoryId) => Sum(payment.Lines.Where(l => IsWage(l) && (wageCategoryId == null || WageCategoryOf(l) == wageCategoryId)
                && !category.ExemptPayrollCategories.Any(e => e.PayrollCategoryTypeEnum == SuperExemptPayrollCategoryType.Wage && e.PayrollCategoryId == WageCategoryOf(l))));
            var basis = category.CalculationBasisPayrollCategory?.PayrollCategoryTypeEnum == SuperCalculationBasisPayrollCategoryType.Wage ? category.CalculationBasisPayrollCategory.PayrollCategoryId : (int?)null;
            var super = category.CalculationBasis == SuperannuationCalculationBasis.Amount ? category.CalculationBasisAmount : Money(Wages(basis) * category.CalculationBasisPercentage / 100m);
            var limit = category.LimitPayrollCategory?.PayrollCategoryTypeEnum == SuperLimitPayrollCategoryType.Wage ? category.LimitPayrollCategory.PayrollCategoryId : (int?)null;
            switch (category.LimitType)
            {
                case PayrollCategoryLimit.Percentage: return Math.Min(super, Money(Wages(limit) * category.LimitPercentage / 100m));
                case PayrollCategoryLimit.Amount: return Math.Min(super, category.LimitAmount);
                default: return super;
            }
        }

        public static decimal Gross(IEmployeePaymentEvent payment) => Sum(payment.Lines.Where(IsWage));

        public static decimal Deductions(IEmployeePaymentEvent payment) => -Sum(payment.Lines.OfType<IEmployeePaymentEventDeductionLine>());

        public static decimal Tax(IEmployeePaymentEvent payment) => -Sum(payment.Lines.OfType<IEmployeePaymentEventTaxLine>());

        /// <summary>
        /// The withholding for a period's gross: the variation rate when the employee has one,
        /// else the tax table's line for the weekly equivalent of the gross in whole dollars plus
        /// 99 cents (rate times those earnings less the line's amount), rounded to whole dollars
        /// and back to the period, rounded again; the employee's extra tax is added.
        /// </summary>
        public static decimal Tax(CompanyFileData data, IEmployeePayrollDetails details, decimal gross, int periods)
        {
            decimal tax = 0m;
            if (details.WithholdingVariationRate > 0)
            {
                tax = gross * details.WithholdingVariationRate / 100m;
            }
            else
            {
                var table = details.TaxTableId.HasValue ? data.Get<ITaxTable>(SetType.TaxTable, details.TaxTableId.Value) : null;
                var weekly = Math.Floor(gross * periods / 52m) + 0.99m;
                var line = table?.TaxLines?.FirstOrDefault(l => weekly >= l.LowEnd && (l.HighEnd == 0 || weekly < l.HighEnd));
                if (line != null)
                {
                    tax = Math.Round(Math.Max(0m, weekly * line.TaxRate - line.TaxAmount), 0, MidpointRounding.AwayFromZero) * 52m / periods;
                }
            }
            return Math.Round(tax, 0, MidpointRounding.AwayFromZero) + details.ExtraTax;
        }

        /// <summary>
        /// The recorded pays that stand: neither a reversal nor reversed by one.
        /// </summary>
        public static IEnumerable<IEmployeePaymentEvent> StandingPays(CompanyFileData data)
        {
            var pays = data.List<IEmployeePaymentEvent>(SetType.EmployeePaymentEvent).ToList();
            var reversed = new HashSet<int?>(pays.Select(p => p.ReversedEmployeePaymentEventId));
            return pays.Where(p => !p.IsReversal && !reversed.Contains(p.Id));
        }

        public static IEmployeePayrollDetails Details(CompanyFileData data, int employeeId)
        {
            return data.Find<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem, d => EmployeeOf(d) == employeeId);
        }

        public static int EmployeeOf(IEmployeePayrollDetails details) => details.EmployeeId != 0 ? details.EmployeeId : Record.Get<int>(details, "CardId");

        private static bool IsWage(IEmployeePaymentEventLineBase line) => line is IEmployeePaymentEventLine || line is IEmployeePaymentEventHourlyWagesLine;

        private static int WageCategoryOf(IEmployeePaymentEventLineBase line) => (line as IEmployeePaymentEventLine)?.PayrollCategoryId ?? (line as IEmployeePaymentEventHourlyWagesLine)?.HourlyWagesPayrollCategoryId ?? 0;

        private static decimal Sum(IEnumerable<IEmployeePaymentEventLineBase> lines) => lines.OfType<IEmployeePaymentEventFinancialLine>().Sum(l => l.Amount?.Value ?? 0m);

        private static IEmployeePaymentEventLineBase NewLine(CompanyFileData data, IEmployeePayrollDetails details, IEmployeePayrollDetailsLineBase standard, FrequencyOfPay frequency, bool template)
        {
            switch (standard)
            {
                case IEmployeePayrollDetailsLine salary:
                    var salaryCategory = data.Get<IWagesPayrollCategory>(SetType.WagesPayrollCategory, salary.SalaryWagesPayrollCategoryId);
                    var salaryAmount = details.PayBasis == EmployeePayBasis.Salary && salaryCategory?.IsSystem == true ? Money(details.AnnualSalary / PeriodsPerYear(frequency)) : salary.Amount;
                    return Line<IEmployeePaymentEventLine>(template, AccountOf(data, salaryCategory, details), salaryAmount,
                        nameof(IEmployeePaymentEventLine.PayrollCategoryId), salary.SalaryWagesPayrollCategoryId);
                case IEmployeePayrollDetailsHourlyWagesLine hourly:
                    var hourlyCategory = data.Get<IWagesPayrollCategory>(SetType.WagesPayrollCategory, hourly.HourlyWagesPayrollCategoryId);
                    var line = Line<IEmployeePaymentEventHourlyWagesLine>(template, AccountOf(data, hourlyCategory, details), 0m,
                        nameof(IEmployeePaymentEventHourlyWagesLine.HourlyWagesPayrollCategoryId), hourly.HourlyWagesPayrollCategoryId);
                    line.Hours = hourly.Hours ?? details.WeeklyPayPeriodHours;
                    line.Rate = hourlyCategory == null ? details.HourlyRate
                        : hourlyCategory.FixedHourlyPayRate > 0 ? hourlyCategory.FixedHourlyPayRate
                        : details.HourlyRate * (hourlyCategory.PayRateMultiplier == 0 ? 1m : hourlyCategory.PayRateMultiplier);
                    return line;
                case IEmployeePayrollDetailsDeductionLine deduction:
                    return Line<IEmployeePaymentEventDeductionLine>(template, Linked(data, data.Get<IDeductionPayrollCategory>(SetType.DeductionPayrollCategory, deduction.DeductionPayrollCategoryId)?.AccountId, DefaultAccountSettingType.TaxDeducationsPayableAccount), 0m,
                        nameof(IEmployeePaymentEventDeductionLine.DeductionPayrollCategoryId), deduction.DeductionPayrollCategoryId);
                case IEmployeePayrollDetailsSuperannuationExpenseLine super:
                    var superCategory = data.Get<ISuperannuationExpensePayrollCategory>(SetType.SuperannuationExpensePayrollCategory, super.SuperannuationExpensePayrollCategoryId);
                    var superLine = Line<IEmployeePaymentEventSuperannuationExpenseLine>(template, Linked(data, superCategory?.AccountId, DefaultAccountSettingType.TaxDeducationsPayableAccount), 0m,
                        nameof(IEmployeePaymentEventSuperannuationExpenseLine.SuperannuationExpensePayrollCategoryId), super.SuperannuationExpensePayrollCategoryId);
                    superLine.ExpenseAccountId = Linked(data, superCategory?.ExpenseAccountId, DefaultAccountSettingType.EmploymentExpenseAccount);
                    return superLine;
                case IEmployeePayrollDetailsTaxLine tax:
                    return Line<IEmployeePaymentEventTaxLine>(template, Linked(data, data.Get<ITaxPayrollCategory>(SetType.TaxPayrollCategory, tax.TaxPayrollCategoryId)?.AccountId, DefaultAccountSettingType.TaxDeducationsPayableAccount), 0m,
                        nameof(IEmployeePaymentEventTaxLine.TaxPayrollCategoryId), tax.TaxPayrollCategoryId);
                default:
                    return null;
            }
        }

        private static int AccountOf(CompanyFileData data, IWagesPayrollCategory category, IEmployeePayrollDetails details) => Linked(data, category?.AccountId ?? details.WagesExpenseAccountId, DefaultAccountSettingType.WagesExpenseAccount);

        /// <summary>
        /// The account a category or card names, or the company file's linked account for the purpose.
        /// </summary>
        public static int Linked(CompanyFileData data, int? accountId, DefaultAccountSettingType settingType) => accountId > 0 ? accountId.Value : Ledger.DefaultAccount(data, settingType);

        private static TLine Line<TLine>(bool template, int accountId, decimal amount, string categoryMember, int categoryId) where TLine : class, IEmployeePaymentEventFinancialLine
        {
            return Record.Create<TLine>(new Dictionary<string, object>
            {
                { nameof(IEmployeePaymentEventFinancialLine.AccountId), accountId },
                { nameof(IEmployeePaymentEventFinancialLine.Amount), BankingEvents.Amount(amount) },
                { categoryMember, categoryId },
            }, !template ? new Type[0] : new[] { Type.GetType(typeof(TLine).FullName.Replace("IEmployeePaymentEvent", "IEmployeePaymentTemplate"), true) });
        }
    }
}
