// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public class PayRunContainer : IPayRunContainer
    {
        public bool HasActivePayrun { get; set; }
        public IPayRunParameters PayRunParameters { get; set; }
        public IPayRunParameters SavedPayRunDocumentParameters { get; set; }
        public IPayRun PayRun { get; set; }
        public IPayRunReferenceDataContainer ReferenceDataContainer { get; set; }
        public IList<IEmployeePaymentTemplate> EmployeePaymentTemplates { get; set; } = new List<IEmployeePaymentTemplate>();
        public IPayRunUIOnlyData PayRunUIOnlyData { get; set; }
        public IList<IPayrollTimesheetSummaryProjection> PayrollTimesheetSummaries { get; set; } = new List<IPayrollTimesheetSummaryProjection>();
        public IList<ITimesheetEntryCalculationProjection> UnprocessedTimesheetSelections { get; set; } = new List<ITimesheetEntryCalculationProjection>();
        public bool NeedCheckSGAmountForUnderEighteenEmployee { get; set; }
    }
}
