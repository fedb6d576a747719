// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// A pay run saved as a draft to finish later.
    /// </summary>
    public interface IPayRunDocument
    {
        IPayRunParameters PayRunParameters { get; set; }
        IPayRun PayRun { get; set; }
        IPayRunReferenceDataContainer ReferenceDataContainer { get; set; }
        IList<IEmployeePaymentTemplate> EmployeePaymentTemplates { get; set; }
        IPayRunUIOnlyData PayRunUIOnlyData { get; set; }
    }
}
