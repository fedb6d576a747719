// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// The pays of a pay run to record.
    /// </summary>
    public class ProcessEmployeePaymentsContainer : IObjectContainer
    {
        public IEnumerable<IEmployeePaymentTemplate> EmployeePaymentTemplates { get; set; }
        public bool IsAdjustment { get; set; }
        public IPayRun PayRun { get; set; }
        public VALNEVIK.Huxley.API.Enums.Payroll.EmployeePaymentFrequency PaymentFrequency { get; set; }
        public bool MultipleEmployees { get; set; }
        public bool IgnoreWarnings { get; set; }
        public DateTime DateOccurred { get; set; }
        public string AuthToken { get; set; }
        public string UserId { get; set; }
        public string Username { get; set; }
        public bool IsStpRegistered { get; set; }
        public Guid PayrunId { get; set; }
    }
}
