// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API.DTO
{
    /// <summary>
    /// Hours of an employee's timesheet not yet paid, on an hourly wages category.
    /// </summary>
    public interface ITimesheetEntryCalculationProjection
    {
        int EmployeeId { get; set; }
        int PayrollCategoryId { get; set; }
        decimal Hours { get; set; }
    }
}
