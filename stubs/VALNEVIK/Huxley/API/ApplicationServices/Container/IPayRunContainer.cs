// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    /// <summary>
    /// A pay run in progress: its parameters, the pay run, the employees' reference data, one pay
    /// template per employee, and whether it is active (started, or restored from a draft).
    /// </summary>
    public interface IPayRunContainer : IObjectContainer
    {
        bool HasActivePayrun { get; set; }
        IPayRunParameters PayRunParameters { get; set; }
        IPayRunParameters SavedPayRunDocumentParameters { get; set; }
        IPayRun PayRun { get; set; }
        IPayRunReferenceDataContainer ReferenceDataContainer { get; set; }
        IList<IEmployeePaymentTemplate> EmployeePaymentTemplates { get; set; }
        IPayRunUIOnlyData PayRunUIOnlyData { get; set; }
        IList<IPayrollTimesheetSummaryProjection> PayrollTimesheetSummaries { get; set; }
        IList<ITimesheetEntryCalculationProjection> UnprocessedTimesheetSelections { get; set; }
        bool NeedCheckSGAmountForUnderEighteenEmployee { get; set; }
    }
}
