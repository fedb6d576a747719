// Business-layer stand-in.
using System.Collections.Generic;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// What a processed pay run recorded: the pays and their totals.
    /// </summary>
    public interface IProcessPayrollResultContainer
    {
        IList<int> EmployeePaymentEventIds { get; }
    
        decimal TotalGrossPay { get; }
    
        decimal TotalNetPay { get; }
    }
}
