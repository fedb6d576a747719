// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.API.Services.PayrollAU
{
    public interface IEmployeePaymentEventService : IIntEmployeePaymentEventService
    {
        IEmployeePaymentEventHourlyWagesLine GetNewHourlyWagesLine();
    }
}
