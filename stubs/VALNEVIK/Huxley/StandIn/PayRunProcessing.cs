// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Records a pay run's pays (worked out again from their hours), marking the timesheet hours
    /// they pay as paid, and checks its data for single touch payroll: an employee without a tax
    /// file number is a finding.
    /// </summary>
    public static class PayRunProcessing
    {
        public static IProcessEmployeePaymentsResult ProcessEmployeePayments(CompanyFileData data, ProcessEmployeePaymentsContainer container)
        {
            var results = new List<IValidationResult>();
            var templates = container.EmployeePaymentTemplates.ToList();
            foreach (var template in templates)
            {
                PayRunCalculation.Recalculate(data, template);
                if (template.NetPay < 0)
                {
                    results.Add(ValidationFinding.Error(template, nameof(IEmployeePaymentEvent.Amount), RuleCode.NegativeNetPay));
                }
            }
            var summary = new List<IPayRunSummaryProjection>();
            if (results.Count == 0)
            {
                foreach (var template in templates)
                {
                    var payment = Record.Copy<IEmployeePaymentEvent>(template);
                    payment.PayRunId = container.PayrunId;
                    payment.DateOccurred = container.DateOccurred;
                    BankingEvents.Save(data, SetType.EmployeePaymentEvent, payment);
                    PayTimesheetHours(data, payment);
                }
                summary = templates.GroupBy(t => t.PaymentMethod).Select(g => Record.Create<IPayRunSummaryProjection>(new Dictionary<string, object>
                {
                    { nameof(IPayRunSummaryProjection.PaymentMethod), g.Key },
                    { nameof(IPayRunSummaryProjection.TotalCount), g.Count() },
                    { nameof(IPayRunSummaryProjection.TotalAmount), g.Sum(t => t.NetPay) },
                    { nameof(IPayRunSummaryProjection.AccountId), g.First().AccountId },
                })).ToList();
            }
            return Record.Create<IProcessEmployeePaymentsResult>(new Dictionary<string, object>
            {
                { nameof(IProcessEmployeePaymentsResult.PayRunSummary), results.Count == 0 ? summary : null },
                { nameof(IProcessEmployeePaymentsResult.ValidationResults), results },
            });
        }

        /// <summary>
        /// Marks the employee's timesheet hours in the pay's period as paid: each hourly line's
        /// hours go to the unpaid hours on its category, earliest entry first.
        /// </summary>
        private static void PayTimesheetHours(CompanyFileData data, IEmployeePaymentEvent payment)
        {
            foreach (var line in payment.Lines.OfType<IEmployeePaymentEventHourlyWagesLine>())
            {
                var hours = line.Hours;
                foreach (var entry in data.List<ITimesheetEntry>(SetType.TimesheetEntry)
                    .Where(e => e.EmployeeId == payment.CardId && e.HourlyWagesPayrollCategoryId == line.HourlyWagesPayrollCategoryId && e.HoursPaid < e.Hours
                        && e.Date.Date >= payment.PayPeriodStart?.Date && e.Date.Date <= payment.PayPeriodEnd?.Date)
                    .OrderBy(e => e.Date).ThenBy(e => e.Id).TakeWhile(e => hours > 0))
                {
                    var paid = Math.Min(hours, entry.Hours - entry.HoursPaid);
                    entry.HoursPaid += paid;
                    hours -= paid;
                    data.Save(SetType.TimesheetEntry, entry);
                }
            }
        }

        public static ISingleTouchPayrollDataValidationResult ProcessPayRunDataValidation(CompanyFileData data, ProcessEmployeePaymentsContainer container)
        {
            var result = Record.Create<ISingleTouchPayrollDataValidationResult>();
            result.EmployeeErrors = container.EmployeePaymentTemplates
                .Where(t => string.IsNullOrWhiteSpace(PayRunCalculation.Details(data, t.CardId ?? 0)?.TaxFileNumber))
                .Select(t =>
                {
                    var errors = Record.Create<IEmployeePayrunValidationErrors>();
                    errors.Name = data.Get<API.Entities.ICard>(CardService.Cards, t.CardId ?? 0)?.Name;
                    var error = Record.Create<IPayrunValidationError>();
                    error.Concept = "Payee Tax File Number";
                    error.Text = "The employee has no tax file number";
                    error.ErrorCode = ((int)RuleCode.EmployeeTaxFileNumberMissing).ToString();
                    errors.Errors = new List<IPayrunValidationError> { error };
                    return errors;
                })
                .ToList();
            return result;
        }
    }
}
