// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The pay employee screen's container: a recorded pay with the employee's payroll details,
    /// or its reversal (the same lines and bank account shares with their amounts negated). Saving stores the pay, worked
    /// out again from its hours unless it is a reversal. Pays are reported to no tax office, so
    /// their single touch payroll status is None. It also reads a stored pay and makes the screen's
    /// new bank allocations and hourly lines.
    /// </summary>
    public class PayEmployeeContainerService : StandInContainerService<IPayEmployeeContainer>, IPayEmployeeContainerService, IEmployeePaymentEventService
    {
        public PayEmployeeContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPayEmployeeContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var container = (PayEmployeeContainer)Load(id);
            if (container == null)
            {
                return null;
            }
            var reversal = Record.Copy(container.EmployeePaymentEvent);
            Record.Set(reversal, "Id", 0);
            Record.Set(reversal, "EventId", null);
            Record.Set(reversal, nameof(IEmployeePaymentEvent.IsReversal), true);
            Record.Set(reversal, nameof(IEmployeePaymentEvent.IsElectronicallyProcessed), false);
            Record.Set(reversal, nameof(IEmployeePaymentEvent.ReversedEmployeePaymentEventId), (int?)id);
            foreach (var line in reversal.Lines.OfType<IEmployeePaymentEventFinancialLine>())
            {
                line.Amount.Value = -line.Amount.Value;
                foreach (var allocation in line.JobAllocationList)
                {
                    allocation.Amount.Value = -allocation.Amount.Value;
                }
            }
            foreach (var allocation in reversal.EmployeePaymentEventAllocations.Values)
            {
                allocation.CalculatedAmount = -allocation.CalculatedAmount;
            }
            container.EmployeePaymentEvent = reversal;
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, (IPayEmployeeContainer)container, false, out _);
        }

        public IBaseTransferEvent GetItemById(int id) => Data.Get<IEmployeePaymentEvent>(SetType.EmployeePaymentEvent, id);

        public IEmployeePaymentEventAllocation GetNewEmployeePaymentEventAllocation() => Record.Create<IEmployeePaymentEventAllocation>(new Dictionary<string, object> { { nameof(IEmployeePaymentEventAllocation.BankingDetails), Record.Create<IBankingDetails>() } });

        public IEmployeePaymentEventHourlyWagesLine GetNewHourlyWagesLine() => BankingEvents.NewLine<IEmployeePaymentEventHourlyWagesLine>();

        public StpPayRunStatus GetStpPayRunStatus(int id, string authToken) => StpPayRunStatus.None;

        protected override IPayEmployeeContainer Load(int? id)
        {
            var payment = id.HasValue ? Data.Get<IEmployeePaymentEvent>(SetType.EmployeePaymentEvent, id.Value) : null;
            if (id.HasValue && payment == null)
            {
                return null;
            }
            return new PayEmployeeContainer
            {
                EmployeePaymentEvent = payment,
                EmployeePayrollDetails = payment == null ? null : PayRunCalculation.Details(Data, payment.CardId ?? 0),
            };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var payment = ((IPayEmployeeContainer)entity).EmployeePaymentEvent;
            if (payment == null)
            {
                yield break;
            }
            if (!payment.IsReversal)
            {
                PayRunCalculation.Recalculate(Data, payment);
                if (payment.NetPay < 0)
                {
                    yield return ValidationFinding.Error(payment, nameof(IEmployeePaymentEvent.Amount), RuleCode.NegativeNetPay);
                }
            }
        }

        protected override void Save(IPayEmployeeContainer container)
        {
            BankingEvents.Save(Data, SetType.EmployeePaymentEvent, container.EmployeePaymentEvent);
        }
    }
}
