// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An employee's pay template (by employee card id): their standard pay and the pay it gives
    /// for one period at their pay frequency. Saving stores the standard pay.
    /// </summary>
    public class PayEmployeeTemplateContainerService : StandInContainerService<IPayEmployeeTemplateContainer>, IPayEmployeeTemplateContainerService
    {
        public PayEmployeeTemplateContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// The journal of the templated pay: the wages debited to their accounts, the deductions
        /// and tax credited to theirs and the net pay credited to the account paid from (the
        /// company's first bank account).
        /// </summary>
        public IJournalTransaction GetEmployeePaymentJournalTransaction(IPayEmployeeTemplateContainer container)
        {
            var payment = container.EmployeePaymentTemplate;
            var lines = payment.Lines.OfType<IEmployeePaymentEventFinancialLine>()
                .Select(l => JournalLine(l.AccountId, Math.Abs(l.Amount.Value), l.Amount.Value < 0))
                .ToList();
            lines.Add(JournalLine(payment.AccountId ?? 0, payment.NetPay, true));
            return Record.Create<IJournalTransaction>(new Dictionary<string, object>
            {
                { nameof(IJournalTransaction.DateOccurred), (DateTime?)payment.DateOccurred },
                { nameof(IJournalTransaction.Description), payment.Memo },
                { nameof(IJournalTransaction.JournalLines), lines },
            });
        }

        /// <summary>
        /// Keeps how the employee is paid and into which accounts; their next templates use it.
        /// </summary>
        public void UpdateEmployeePaymentDetails(int employeeId, PayMethod payMethod, IDictionary<int, IEmployeePaymentTemplateAllocation> employeePaymentTemplateAllocations)
        {
            var stored = Data.Find<object>(SetType.EmployeePaymentDetails, d => Record.Get<int>(d, "EmployeeId") == employeeId);
            var details = Record.Create<IEntity>(new Dictionary<string, object>
            {
                { "Id", stored == null ? 0 : Record.Get<int>(stored, "Id") },
                { "EmployeeId", employeeId },
                { "PayMethod", payMethod },
                { "Allocations", new Dictionary<int, IEmployeePaymentTemplateAllocation>(employeePaymentTemplateAllocations) },
            });
            Data.Save(SetType.EmployeePaymentDetails, details);
        }

        internal static IJournalLine JournalLine(int? accountId, decimal amount, bool isCredit)
        {
            return Record.Create<IJournalLine>(new Dictionary<string, object>
            {
                { nameof(IJournalLine.AccountId), accountId },
                { nameof(IJournalLine.IsCredit), isCredit },
                { nameof(IJournalLine.Amount), BankingEvents.Amount(amount) },
            });
        }

        protected override IPayEmployeeTemplateContainer Load(int? id)
        {
            var details = id.HasValue ? PayRunCalculation.Details(Data, id.Value) : null;
            if (id.HasValue && details == null)
            {
                return null;
            }
            var today = DateTime.Today;
            return new PayEmployeeTemplateContainer
            {
                EmployeePayrollDetails = details,
                EmployeePaymentTemplate = details == null ? null : PayRunCalculation.NewPayment(Data, details, details.PayFrequency, today, today, today, true),
            };
        }

        protected override void Save(IPayEmployeeTemplateContainer container)
        {
            Data.Save(SetType.EmployeePayrollDetailsItem, container.EmployeePayrollDetails);
            var details = container.EmployeePayrollDetails;
            container.EmployeePaymentTemplate = PayRunCalculation.NewPayment(Data, details, details.PayFrequency, DateTime.Today, DateTime.Today, DateTime.Today, true);
        }
    }
}
