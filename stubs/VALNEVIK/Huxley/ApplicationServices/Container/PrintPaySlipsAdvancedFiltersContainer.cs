// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PrintPaySlipsAdvancedFiltersContainer : IPrintPaySlipsAdvancedFiltersContainer
    {
        public DateTime? FromDate { get; set; }
    
        public DateTime? ToDate { get; set; }
    
        public IList<IEmployeePaymentEventSummary> EmployeePayments { get; set; } = new List<IEmployeePaymentEventSummary>();
    
        public IList<IEmployeePaymentEventSummary> ToEmail { get; set; } = new List<IEmployeePaymentEventSummary>();
    
        public string Subject { get; set; }
    
        public string Message { get; set; }
    }
}
