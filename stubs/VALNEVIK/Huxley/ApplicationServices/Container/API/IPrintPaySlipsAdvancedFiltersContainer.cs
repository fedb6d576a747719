// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The recorded pays whose pay slips can be printed or e-mailed, in the date range; processing
    /// e-mails the pay slips of the ones in ToEmail.
    /// </summary>
    public interface IPrintPaySlipsAdvancedFiltersContainer : IObjectContainer
    {
        DateTime? FromDate { get; set; }
    
        DateTime? ToDate { get; set; }
    
        IList<IEmployeePaymentEventSummary> EmployeePayments { get; set; }
    
        IList<IEmployeePaymentEventSummary> ToEmail { get; set; }
    
        string Subject { get; set; }
    
        string Message { get; set; }
    }
}
