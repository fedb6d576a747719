// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ProcessPayrollContainer : IProcessPayrollContainer
    {
        public IProcessPayrollFilter Filter { get; set; }
    
        public IPayrollSettings PayrollSettings { get; set; }
    
        public IList<IEmployeePaymentEvent> EmployeePayments { get; set; } = new List<IEmployeePaymentEvent>();
    }
}
