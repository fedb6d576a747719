// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// An employee's pay template: their standard pay, and the pay it gives for one period.
    /// </summary>
    public interface IPayEmployeeTemplateContainer : IObjectContainer
    {
        IEmployeePayrollDetails EmployeePayrollDetails { get; set; }
    
        IEmployeePaymentEvent EmployeePaymentTemplate { get; set; }
    }
}
