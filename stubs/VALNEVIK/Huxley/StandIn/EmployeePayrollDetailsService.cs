// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Employees' payroll details: by id or by employee card, new ones, which employees have a
    /// standard pay line for a payroll category or are paid on a basis, and their pay history
    /// registers by payroll year and category.
    /// </summary>
    public class EmployeePayrollDetailsService : StandInService, IIntEmployeePayrollDetailsService, IEmployeePayrollDetailsService, IEmployeePayrollCategoryRegistersService
    {
        public EmployeePayrollDetailsService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEmployeePayrollDetails GetItemById(int id) => Data.Get<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem, id);

        /// <summary>
        /// The details stored for the employee card (kept under EmployeeId, or CardId by the card screen).
        /// </summary>
        public IEmployeePayrollDetails GetEmployeePayrollDetailsByEmployee(int employeeId)
        {
            return Data.Find<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem, d => d.EmployeeId == employeeId || Record.Get<int>(d, "CardId") == employeeId);
        }

        /// <summary>
        /// New details are paid a salary, monthly for the company's work week (hours in the pay
        /// period), on the first tax table, with the system base salary category on their
        /// standard pay.
        /// </summary>
        public IEmployeePayrollDetails GetNewItem()
        {
            var details = Record.Create<IEmployeePayrollDetails>(new Dictionary<string, object>
            {
                { nameof(IEmployeePayrollDetails.PayBasis), EmployeePayBasis.Salary },
                { nameof(IEmployeePayrollDetails.PayFrequency), FrequencyOfPay.Monthly },
                { nameof(IEmployeePayrollDetails.WeeklyPayPeriodHours), Math.Round(Data.Single<IPayrollSettings>(SetType.PayrollSettings).HoursInWorkWeek * 52m / PayRunCalculation.PeriodsPerYear(FrequencyOfPay.Monthly), 3) },
                { nameof(IEmployeePayrollDetails.TerminationDetails), Record.Create<IEmployeeTerminationDetails>() },
                { nameof(IEmployeePayrollDetails.TaxTableId), Data.Single<ITaxTable>(SetType.TaxTable)?.Id },
            });
            var salary = Data.Find<IWagesPayrollCategory>(SetType.WagesPayrollCategory, w => w.IsSystem && w.WageType == API.Enums.Payroll.WagePayrollCategoryType.Salary);
            if (salary != null)
            {
                details.StandardPay.Add(Record.Create<IEmployeePayrollDetailsLine>(new Dictionary<string, object>
                {
                    { nameof(IEmployeePayrollDetailsLine.SalaryWagesPayrollCategoryId), salary.Id },
                }));
            }
            return details;
        }

        public IBasicPayrollCategoryRef GetNewBasicPayrollCategoryRefVO(int payrollCategoryId, PayrollCategoryType payrollCategoryType)
        {
            return Record.Create<IBasicPayrollCategoryRef>(new Dictionary<string, object>
            {
                { nameof(IBasicPayrollCategoryRef.PayrollCategoryId), payrollCategoryId },
                { nameof(IBasicPayrollCategoryRef.PayrollCategoryType), payrollCategoryType },
            });
        }

        public IEnumerable<int> GetEmployeesWithDeductionDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsDeductionLine>(l => l.DeductionPayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithEntitlementDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsEntitlementLine>(l => l.EntitlementPayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithExpenseDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsExpenseLine>(l => l.ExpensePayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithWagesDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsLineBase>(l =>
                (l as IEmployeePayrollDetailsHourlyWagesLine)?.HourlyWagesPayrollCategoryId == payrollCategoryRef.PayrollCategoryId
                || (l as IEmployeePayrollDetailsLine)?.SalaryWagesPayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithSuperExpenseDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsSuperannuationExpenseLine>(l => l.SuperannuationExpensePayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithSuperDeductionBeforeTaxDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine>(l => l.SuperannuationDeductionBeforeTaxPayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithSuperDeductionAfterTaxDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine>(l => l.SuperannuationDeductionAfterTaxPayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesWithTaxDetailLine(IBasicPayrollCategoryRef payrollCategoryRef) =>
            WithLine<IEmployeePayrollDetailsTaxLine>(l => l.TaxPayrollCategoryId == payrollCategoryRef.PayrollCategoryId);

        public IEnumerable<int> GetEmployeesOnHourlyBasisPayroll() => Details().Where(d => d.PayBasis == EmployeePayBasis.Hourly).Select(EmployeeOf).ToList();

        public IEnumerable<int> GetEmployeesOnSalaryBasisPayroll() => Details().Where(d => d.PayBasis == EmployeePayBasis.Salary).Select(EmployeeOf).ToList();

        /// <summary>
        /// The register of the employee, year and category, empty when their pays hold none.
        /// </summary>
        public IEmployeePayrollCategoryRegisters GetItemByKey(EmployeePayrollCategoryRegistersKey key)
        {
            return GetRegistersByEmployeePayrollDetailsAndYear(key.EmployeePayrollDetailsId, key.Year).FirstOrDefault(r => r.PayrollCategoryId == key.PayrollCategoryId && r.PayrollCategoryType == key.PayrollCategoryType)
                ?? Register(key.Year, key.EmployeePayrollDetailsId, key.PayrollCategoryId, key.PayrollCategoryType, null, new decimal[12]);
        }

        /// <summary>
        /// The employee's pay history in a payroll year (July to June, named by the year it ends
        /// in): a register for each category on the year's standing pays, each month from July
        /// holding what its lines paid, withheld or deducted. A reversed pay counts for none.
        /// </summary>
        public IEnumerable<IEmployeePayrollCategoryRegisters> GetRegistersByEmployeePayrollDetailsAndYear(int employeePayrollDetailsId, int year)
        {
            var details = GetItemById(employeePayrollDetailsId);
            var pays = PayRunCalculation.StandingPays(Data).Where(p => details != null && p.CardId == EmployeeOf(details) && (p.DateOccurred.Month >= 7 ? p.DateOccurred.Year + 1 : p.DateOccurred.Year) == year);
            return pays.SelectMany(p => p.Lines.OfType<IEmployeePaymentEventFinancialLine>().Select(l => (Month: (p.DateOccurred.Month + 5) % 12, Line: l, Category: Category(l))))
                .Where(l => l.Category.HasValue)
                .GroupBy(l => l.Category.Value)
                .Select(g => Register(year, employeePayrollDetailsId, g.Key.Id, g.Key.Type, g.Key.WageType,
                    Enumerable.Range(0, 12).Select(month => g.Where(l => l.Month == month).Sum(l => l.Line is IEmployeePaymentEventDeductionLine || l.Line is IEmployeePaymentEventTaxLine ? -l.Line.Amount.Value : l.Line.Amount.Value)).ToArray()))
                .ToList();
        }

        /// <summary>
        /// The category of a pay line as the pay history keeps it: wages with their wage type
        /// (0 salary, 1 hourly), deductions, tax and super.
        /// </summary>
        private static (int Id, PayrollCategoryType Type, int? WageType)? Category(IEmployeePaymentEventFinancialLine line)
        {
            switch (line)
            {
                case IEmployeePaymentEventLine salary: return (salary.PayrollCategoryId, PayrollCategoryType.Wage, 0);
                case IEmployeePaymentEventHourlyWagesLine hourly: return (hourly.HourlyWagesPayrollCategoryId, PayrollCategoryType.Wage, 1);
                case IEmployeePaymentEventDeductionLine deduction: return (deduction.DeductionPayrollCategoryId, PayrollCategoryType.Deduction, null);
                case IEmployeePaymentEventTaxLine tax: return (tax.TaxPayrollCategoryId, PayrollCategoryType.Tax, null);
                case IEmployeePaymentEventSuperannuationExpenseLine super: return (super.SuperannuationExpensePayrollCategoryId, PayrollCategoryType.Super, null);
                default: return null;
            }
        }

        private static IEmployeePayrollCategoryRegisters Register(int year, int employeePayrollDetailsId, int payrollCategoryId, PayrollCategoryType type, int? wageType, decimal[] months)
        {
            return Record.Create<IEmployeePayrollCategoryRegisters>(new Dictionary<string, object>
            {
                { nameof(IEmployeePayrollCategoryRegisters.Year), year },
                { nameof(IEmployeePayrollCategoryRegisters.EmployeePayrollDetailsId), employeePayrollDetailsId },
                { nameof(IEmployeePayrollCategoryRegisters.PayrollCategoryId), payrollCategoryId },
                { nameof(IEmployeePayrollCategoryRegisters.PayrollCategoryType), type },
                { nameof(IEmployeePayrollCategoryRegisters.WageType), wageType },
                { nameof(IEmployeePayrollCategoryRegisters.Registers), months.Select(amount => Record.Create<IDecimalRegister>(new Dictionary<string, object>
                {
                    { nameof(IDecimalRegister.Activity), BankingEvents.Amount(amount) },
                    { nameof(IDecimalRegister.Adjustment), BankingEvents.Amount(0m) },
                })).ToList() },
            });
        }

        /// <summary>
        /// The employee card the details belong to (the card screen keeps it as CardId).
        /// </summary>
        private static int EmployeeOf(IEmployeePayrollDetails details) => details.EmployeeId != 0 ? details.EmployeeId : Record.Get<int>(details, "CardId");

        private IEnumerable<IEmployeePayrollDetails> Details() => Data.List<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem);

        private IEnumerable<int> WithLine<TLine>(System.Func<TLine, bool> match) where TLine : class
        {
            return Details().Where(d => d.StandardPay.OfType<TLine>().Any(match)).Select(EmployeeOf).ToList();
        }
    }
}
