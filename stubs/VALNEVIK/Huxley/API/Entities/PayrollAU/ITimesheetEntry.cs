// Business-layer stand-in.
using System;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public interface ITimesheetEntry : IBusinessObject
    {
        decimal Hours { get; set; }

        DateTime Date { get; set; }

        decimal HoursPaid { get; set; }

        string Notes { get; set; }

        string StartStopDescription { get; set; }

        int HourlyWagesPayrollCategoryId { get; set; }

        int EmployeeId { get; set; }

        int? CustomerId { get; set; }

        int? JobId { get; set; }
    }
}
