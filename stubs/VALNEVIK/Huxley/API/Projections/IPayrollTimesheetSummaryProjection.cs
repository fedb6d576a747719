// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using System;

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// An employee's unpaid timesheet hours in a pay period.
    /// </summary>
    public interface IPayrollTimesheetSummaryProjection
    {
        int EmployeeId { get; set; }
        decimal Hours { get; set; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
        string EmployeeName { get; }
        EmployeePayBasis WageType { get; }
        decimal Weekly { get; }
        decimal TimesheetHours { get; }
    }
}
