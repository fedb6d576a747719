// Business-layer stand-in.
using System;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    /// <summary>
    /// Whom a pay run pays: the employees paid at the frequency, or only the chosen ones, and for
    /// which period.
    /// </summary>
    public interface IProcessPayrollFilter
    {
        FrequencyOfPay PaymentFrequency { get; set; }
        DateTime PaymentDate { get; set; }
        DateTime PayPeriodStart { get; set; }
        DateTime PayPeriodEnd { get; set; }
        IList<int> EmployeeIds { get; set; }
    }
}
