/*
 * Holds one payment method's payroll totals: the number of payments, their summed amount and an
 * account id. The totals are either passed in directly or derived from employee payment events.
 * When they are derived, only events with the matching method count, and the totals stay at zero
 * count, zero amount and no account when none match.
 */
using VALNEVIK.Huxley.API.Enums.Payroll;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive
{
    public class ProcessPayrollResults
    {
        public ProcessPayrollResults(PaymentMethodEmployee paymentMethod, int totalCount, decimal totalAmount, int? accountId)
        {
            PaymentMethod = paymentMethod;
            TotalCount = totalCount;
            TotalAmount = totalAmount;
            AccountId = accountId;
        }

        public ProcessPayrollResults(PaymentMethodEmployee paymentMethod, IEnumerable<IEmployeePaymentEvent> employeePayments)
        {
            this.PaymentMethod = paymentMethod;

            // Filtering to one method first means GroupBy yields at most one group, so
            // SingleOrDefault gives null when nothing matches. Example: matching amounts 100,
            // 50.50 and 20 give TotalCount 3 and TotalAmount 170.50. AccountId comes from the
            // first matching event only. Each matching Amount must hold a value, because reading
            // Value of an empty nullable throws.
            var paymentMethodEvent =
                employeePayments.Where(e => e.PaymentMethod == paymentMethod).GroupBy(e => e.PaymentMethod).Select(
                    eg =>
                    new
                    {
                        TotalCount = eg.Count(),
                        TotalAmount = eg.Sum(a => a.Amount.Value),
                        AccountId = eg.First().AccountId
                    }).SingleOrDefault();

            if (paymentMethodEvent != null)
            {
                TotalCount = paymentMethodEvent.TotalCount;
                TotalAmount = paymentMethodEvent.TotalAmount;
                AccountId = paymentMethodEvent.AccountId;
            }
        }

        public PaymentMethodEmployee PaymentMethod { get; }
        public int TotalCount { get; }
        public decimal TotalAmount { get; }
        public int? AccountId { get; }
    }
}
