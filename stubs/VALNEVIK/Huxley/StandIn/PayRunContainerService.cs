// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The pay run screen: a pay run for its parameters with the payroll details of the employees
    /// it pays (the chosen ones, or every current employee paid at the frequency), its templates
    /// built from their standard pay and the timesheet hours chosen (IPayRunTemplateContainerService),
    /// and one saved draft per company file. Timesheet hours waiting to be paid are summed per
    /// employee from the stored timesheet entries in the pay period.
    /// </summary>
    public class PayRunContainerService : StandInService, IPayRunContainerService, IPayRunTemplateContainerService
    {
        public PayRunContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPayRunContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, (IPayRunContainer)new PayRunContainer(), false, out _);
        }

        /// <summary>
        /// One row per employee with timesheet hours in the pay period not yet paid (hours less
        /// hours paid, summed).
        /// </summary>
        public IList<IPayrollTimesheetSummaryProjection> LoadTimeSheets(StartPayRunContainer startPayRunContainer)
        {
            var parameters = startPayRunContainer.PayRunParameters;
            return Data.List<ITimesheetEntry>(SetType.TimesheetEntry)
                .Where(e => e.Date.Date >= parameters.PayPeriodStart.Date && e.Date.Date <= parameters.PayPeriodEnd.Date)
                .GroupBy(e => e.EmployeeId)
                .Select(g => new { EmployeeId = g.Key, Hours = g.Sum(e => e.Hours - e.HoursPaid) })
                .Where(s => s.Hours > 0)
                .Select(s => Record.Create<IPayrollTimesheetSummaryProjection>(new Dictionary<string, object>
                {
                    { nameof(IPayrollTimesheetSummaryProjection.EmployeeId), s.EmployeeId },
                    { nameof(IPayrollTimesheetSummaryProjection.EmployeeName), Data.Get<ICard>(CardService.Cards, s.EmployeeId)?.Name },
                    { nameof(IPayrollTimesheetSummaryProjection.StartDate), parameters.PayPeriodStart },
                    { nameof(IPayrollTimesheetSummaryProjection.EndDate), parameters.PayPeriodEnd },
                    { nameof(IPayrollTimesheetSummaryProjection.Hours), s.Hours },
                    { nameof(IPayrollTimesheetSummaryProjection.TimesheetHours), s.Hours },
                }))
                .ToList();
        }

        /// <summary>
        /// Adds the wages categories to the employee's standard pay: hourly ones as hourly lines,
        /// the others as salary lines.
        /// </summary>
        public void AddPayrollCategories(int employeePayrollDetailId, int[] addedPayrollCategories)
        {
            var details = Data.Get<IEmployeePayrollDetails>(SetType.EmployeePayrollDetailsItem, employeePayrollDetailId);
            foreach (var category in addedPayrollCategories.Select(id => Data.Get<IWagesPayrollCategory>(SetType.WagesPayrollCategory, id)).Where(c => c != null))
            {
                details.StandardPay.Add(category.WageType == WagePayrollCategoryType.Hourly
                    ? (IEmployeePayrollDetailsLineBase)Record.Create<IEmployeePayrollDetailsHourlyWagesLine>(new Dictionary<string, object> { { nameof(IEmployeePayrollDetailsHourlyWagesLine.HourlyWagesPayrollCategoryId), category.Id } })
                    : Record.Create<IEmployeePayrollDetailsLine>(new Dictionary<string, object> { { nameof(IEmployeePayrollDetailsLine.SalaryWagesPayrollCategoryId), category.Id } }));
            }
            Data.Save(SetType.EmployeePayrollDetailsItem, details);
        }

        public ICompositeObject<IPayRunContainer> InitiatePayRun(IEnumerable<IObjectSetVersion> objectSetVersions, StartPayRunContainer startPayRunContainer)
        {
            return StartPayRun(objectSetVersions, startPayRunContainer);
        }

        public ICompositeObject<IPayRunContainer> StartPayRun(IEnumerable<IObjectSetVersion> objectSetVersions, StartPayRunContainer startPayRunContainer)
        {
            var parameters = startPayRunContainer.PayRunParameters;
            var filter = parameters.Filter;
            var reference = Record.Create<IPayRunReferenceDataContainer>();
            reference.EmployeePayrollDetails = PayRunCalculation.EmployeesToPay(Data, filter.EmployeeIds, PayRunCalculation.ToFrequencyOfPay(filter.PaymentFrequency))
                .ToDictionary(d => d.Id, d => { d.EmployeeId = PayRunCalculation.EmployeeOf(d); return d; });
            reference.PayrollCategories = CompanyFileData.PayrollCategorySets
                .SelectMany(set => Data.List<IPayrollCategoryBase>(set).Select(c => (IPayrollCategoryBase)Record.Create<IPayrollCategoryValidationProjection>(new Dictionary<string, object>
                {
                    { nameof(IPayrollCategoryBase.Id), c.Id },
                    { nameof(IPayrollCategoryBase.Description), c.Description },
                    { nameof(IPayrollCategoryBase.StpCategory), c.StpCategory },
                    { nameof(IPayrollCategoryBase.Stp2Category), c.Stp2Category },
                    { nameof(IPayrollCategoryValidationProjection.LinkedHourlyWagesPayrollCategoryIds), (c as IEntitlementPayrollCategory)?.LinkedWagesCategoryIds ?? new List<int>() },
                })))
                .ToDictionary(c => c.Id);
            var container = new PayRunContainer
            {
                PayRunParameters = parameters,
                PayRun = Record.Create<IPayRun>(new Dictionary<string, object>
                {
                    { nameof(IPayRun.Uid), Guid.NewGuid() },
                    { nameof(IPayRun.PaymentDate), parameters.PaymentDate },
                    { nameof(IPayRun.PayPeriodStart), parameters.PayPeriodStart },
                    { nameof(IPayRun.PayPeriodEnd), parameters.PayPeriodEnd },
                    { nameof(IPayRun.PaymentFrequency), PayRunCalculation.ToFrequencyOfPay(filter.PaymentFrequency) },
                }),
                ReferenceDataContainer = reference,
            };
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, (IPayRunContainer)container, false, out _);
        }

        public IPayRunDocument LoadPayRunDocument() => Data.List<IPayRunDocument>(SetType.PayRunDocument).FirstOrDefault();

        public void SavePayRunDocument(IPayRunContainer payRunContainer)
        {
            DeletePayRunDocument();
            var document = Record.Create<IPayRunDocument>();
            document.PayRunParameters = payRunContainer.PayRunParameters;
            document.PayRun = payRunContainer.PayRun;
            document.ReferenceDataContainer = payRunContainer.ReferenceDataContainer;
            document.EmployeePaymentTemplates = payRunContainer.EmployeePaymentTemplates;
            document.PayRunUIOnlyData = payRunContainer.PayRunUIOnlyData;
            Data.Save(SetType.PayRunDocument, document);
        }

        public void DeletePayRunDocument()
        {
            foreach (var document in Data.List<IPayRunDocument>(SetType.PayRunDocument).ToList())
            {
                Data.Delete(SetType.PayRunDocument, Record.Get<int>(document, "Id"));
            }
        }

        public IPayRunTemplateContainer CreateEmployeeTemplates(PayRunTemplateReferenceDataContainer referenceDataContainer)
        {
            var payRun = referenceDataContainer.PayRun;
            var details = referenceDataContainer.ReferenceDataContainer.EmployeePayrollDetails.Values.ToList();
            var templates = details
                .Select(d => (IEmployeePaymentTemplate)PayRunCalculation.NewPayment(Data, d, payRun.PaymentFrequency, payRun.PaymentDate, payRun.PayPeriodStart, payRun.PayPeriodEnd, true))
                .ToList();
            // The timesheet hours chosen for an employee are paid on the hourly line of their category.
            foreach (var selection in referenceDataContainer.UnprocessedTimesheets ?? new List<ITimesheetEntryCalculationProjection>())
            {
                foreach (var template in templates.Where(t => t.EmployeeId == selection.EmployeeId))
                {
                    foreach (var line in template.Lines.OfType<IEmployeePaymentTemplateHourlyLine>().Where(l => l.HourlyWagesPayrollCategoryId == selection.PayrollCategoryId))
                    {
                        line.Hours = selection.Hours;
                    }
                    PayRunCalculation.Recalculate(Data, template);
                }
            }
            // An employee under 18 is owed super only for a week of more than 30 hours, so such a
            // pay's super needs checking.
            var underEighteenOverThirtyHours = details.Zip(templates, (d, t) => d.DateOfBirth > payRun.PaymentDate.AddYears(-18)
                && (t.Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Select(l => l.Hours).DefaultIfEmpty(d.WeeklyPayPeriodHours).Sum()) * PayRunCalculation.PeriodsPerYear(payRun.PaymentFrequency) / 52m > 30m);
            return Record.Create<IPayRunTemplateContainer>(new Dictionary<string, object>
            {
                { nameof(IPayRunTemplateContainer.EmployeePaymentTemplates), templates },
                { nameof(IPayRunTemplateContainer.NeedCheckSGAmountForUnderEighteenEmployee), underEighteenOverThirtyHours.Any(need => need) },
            });
        }

        public IEmployeePaymentTemplate RecalculateHours(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine) => Recalculate(employeePaymentTemplate);

        public IEmployeePaymentTemplate RecalculateAmount(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine) => Recalculate(employeePaymentTemplate);

        public IEmployeePaymentTemplate CalculateHours(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateHourlyLine editedLine) => Recalculate(employeePaymentTemplate);

        public IEmployeePaymentTemplate CalculateAmount(PayRunTemplateReferenceDataContainer referenceDataContainer, IEmployeePaymentTemplate employeePaymentTemplate, IEmployeePaymentTemplateFinancialLine editedLine) => Recalculate(employeePaymentTemplate);

        private IEmployeePaymentTemplate Recalculate(IEmployeePaymentTemplate template)
        {
            PayRunCalculation.Recalculate(Data, template);
            return template;
        }
    }
}
