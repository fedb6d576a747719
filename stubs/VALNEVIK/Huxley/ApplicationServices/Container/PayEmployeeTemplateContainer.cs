// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PayEmployeeTemplateContainer : IPayEmployeeTemplateContainer
    {
        public IEmployeePayrollDetails EmployeePayrollDetails { get; set; }
    
        public IEmployeePaymentEvent EmployeePaymentTemplate { get; set; }
    }
}
