// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// The pay an employee gets in a pay run, before it is recorded: a pay with the bank accounts
    /// it is paid into.
    /// </summary>
    public interface IEmployeePaymentTemplate : IEmployeePaymentEvent
    {
        IDictionary<int, IEmployeePaymentTemplateAllocation> EmployeePaymentTemplateAllocations { get; }
        new IList<IEmployeePaymentTemplateLineBase> Lines { get; }
        int EmployeeId { get; set; }
        string TransactionNumber { get; set; }
        VALNEVIK.Huxley.API.Enums.DocumentAction DeliveryStatus { get; set; }
        VALNEVIK.Huxley.API.Enums.Payroll.EtpCodeType? EtpReason { get; set; }
    }
}
