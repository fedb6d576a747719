// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ProcessPayrollFilter : IProcessPayrollFilter
    {
        public FrequencyOfPay PaymentFrequency { get; set; }
    
        public DateTime PaymentDate { get; set; }
    
        public DateTime PayPeriodStart { get; set; }
    
        public DateTime PayPeriodEnd { get; set; }
    
        public IList<int> EmployeeIds { get; set; } = new List<int>();
    }
}
