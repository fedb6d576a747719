/*
 * Defines a process context for timesheet entries that reports two paid status flags and fetches
 * one employee's timesheet container for a date range.
 */
using System;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ITimesheetEntryContext : IUIContainerProcessContext<ITimesheetEntryContainer>
    {
        bool IsPaidToEmployee { get; }
        bool IsHoursPaid { get; }
        
        ITimesheetEntryContainer GetTimesheetContainer(int employeeId, DateTime startDate, DateTime endDate);
    }
}
