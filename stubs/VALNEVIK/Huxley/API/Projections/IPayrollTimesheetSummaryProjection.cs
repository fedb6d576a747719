// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// An employee's unpaid timesheet hours in a pay period.
    /// </summary>
    public interface IPayrollTimesheetSummaryProjection
    {
        int EmployeeId { get; set; }
        decimal Hours { get; set; }
    }
}
