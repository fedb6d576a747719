// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A pay run being prepared: whom it pays, and one pay per employee with lines from the
    /// employee's standard pay.
    /// </summary>
    public interface IProcessPayrollContainer : IObjectContainer
    {
        IProcessPayrollFilter Filter { get; set; }
    
        IPayrollSettings PayrollSettings { get; set; }
    
        IList<IEmployeePaymentEvent> EmployeePayments { get; set; }
    }
}
