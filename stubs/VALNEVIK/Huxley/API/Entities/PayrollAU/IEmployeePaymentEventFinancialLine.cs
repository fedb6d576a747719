// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventFinancialLine : IEmployeePaymentEventLineBase
    {
        int AccountId { get; set; }
        IMutableAmount Amount { get; set; }
        IList<IEmployeePaymentEventFinancialLineJobAllocation> JobAllocationList { get; }
    }
}
