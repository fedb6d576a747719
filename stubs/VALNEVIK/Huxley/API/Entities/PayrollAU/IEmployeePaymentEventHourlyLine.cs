// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface IEmployeePaymentEventHourlyLine : IEmployeePaymentEventLineBase
    {
        decimal Hours { get; set; }
        DateTime? StartDate { get; set; }
        DateTime? EndDate { get; set; }
    }
}
