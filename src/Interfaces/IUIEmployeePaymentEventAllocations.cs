/*
 * Declares three settable payment allocation slots for an employee payment, so the number of
 * allocations is fixed at three.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIEmployeePaymentEventAllocations
    {
        UIEmployeePaymentEventAllocation PaymentAllocation1 { get; set; }

        UIEmployeePaymentEventAllocation PaymentAllocation2 { get; set; }

        UIEmployeePaymentEventAllocation PaymentAllocation3 { get; set; }
    }
}
