// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The process payroll screen's container: one pay per employee the filter picks (the chosen
    /// ones, or every active employee paid at the frequency), worked out from their standard pay.
    /// Processing works the pays out again from their hours, checks them and records them as one
    /// pay run.
    /// </summary>
    public class ProcessPayrollContainerService : StandInContainerService<IProcessPayrollContainer>, IProcessPayrollContainerService
    {
        public ProcessPayrollContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IProcessPayrollContainer> GetContainerObjectByFilter(IEnumerable<IObjectSetVersion> objectSetVersions, IProcessPayrollFilter filter)
        {
            var container = new ProcessPayrollContainer { Filter = filter, PayrollSettings = Data.Single<IPayrollSettings>(SetType.PayrollSettings) };
            foreach (var details in PayRunCalculation.EmployeesToPay(Data, filter.EmployeeIds, filter.PaymentFrequency))
            {
                container.EmployeePayments.Add(PayRunCalculation.NewPayment(Data, details, filter.PaymentFrequency, filter.PaymentDate, filter.PayPeriodStart, filter.PayPeriodEnd));
            }
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, (IProcessPayrollContainer)container, false, out _);
        }

        public void ProcessContainer(IProcessPayrollContainer container, ref IPayRun payRun, ref IProcessPayrollResultContainer result)
        {
            ProcessContainer(container, out var results, ref payRun, ref result);
            StopOnError(results);
        }

        public bool ProcessContainer(IProcessPayrollContainer container, out IEnumerable<IValidationResult> validationResults, ref IPayRun payRun, ref IProcessPayrollResultContainer result)
        {
            var results = Validate(container).ToList();
            validationResults = results;
            if (results.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            var filter = container.Filter;
            payRun = NewPayRun(filter);
            Data.Save(SetType.PayRun, payRun);
            var ids = new List<int>();
            foreach (var payment in container.EmployeePayments)
            {
                payment.PayRunId = payRun.Uid;
                payment.DateOccurred = filter.PaymentDate;
                ids.Add(BankingEvents.Save(Data, SetType.EmployeePaymentEvent, payment).Id);
            }
            result = new ProcessPayrollResult(ids, container.EmployeePayments.Sum(p => p.GrossPay), container.EmployeePayments.Sum(p => p.NetPay));
            return true;
        }

        /// <summary>
        /// The pay run the filter's run records: when it pays and the period it pays for.
        /// </summary>
        private static IPayRun NewPayRun(IProcessPayrollFilter filter)
        {
            return Record.Create<IPayRun>(new Dictionary<string, object>
            {
                { nameof(IPayRun.Uid), Guid.NewGuid() },
                { nameof(IPayRun.PaymentDate), filter.PaymentDate },
                { nameof(IPayRun.PayPeriodStart), filter.PayPeriodStart },
                { nameof(IPayRun.PayPeriodEnd), filter.PayPeriodEnd },
                { nameof(IPayRun.PaymentFrequency), filter.PaymentFrequency },
            });
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = (IProcessPayrollContainer)entity;
            if (container.EmployeePayments == null || container.EmployeePayments.Count == 0)
            {
                // A run that pays nobody is refused as a whole, on the pay run it would record.
                yield return ValidationFinding.Error(NewPayRun(container.Filter ?? new ProcessPayrollFilter()), string.Empty, RuleCode.NoEmployees);
                yield break;
            }
            foreach (var payment in container.EmployeePayments)
            {
                foreach (var hourly in payment.Lines.OfType<IEmployeePaymentEventHourlyWagesLine>().Where(l => l.Hours < 0))
                {
                    yield return ValidationFinding.Error(hourly, nameof(IEmployeePaymentEventHourlyWagesLine.Hours), RuleCode.HoursOutOfRange);
                }
                PayRunCalculation.Recalculate(Data, payment);
                if (payment.NetPay < 0)
                {
                    yield return ValidationFinding.Error(payment, nameof(IEmployeePaymentEvent.Amount), RuleCode.NegativeNetPay);
                }
            }
        }

        protected override IProcessPayrollContainer Load(int? id)
        {
            return new ProcessPayrollContainer { PayrollSettings = Data.Single<IPayrollSettings>(SetType.PayrollSettings) };
        }

        protected override void Save(IProcessPayrollContainer container)
        {
            IPayRun payRun = null;
            IProcessPayrollResultContainer result = null;
            ProcessContainer(container, ref payRun, ref result);
        }

        private class ProcessPayrollResult : IProcessPayrollResultContainer
        {
            public ProcessPayrollResult(IList<int> ids, decimal gross, decimal net)
            {
                EmployeePaymentEventIds = ids;
                TotalGrossPay = gross;
                TotalNetPay = net;
            }

            public IList<int> EmployeePaymentEventIds { get; }

            public decimal TotalGrossPay { get; }

            public decimal TotalNetPay { get; }
        }
    }
}
