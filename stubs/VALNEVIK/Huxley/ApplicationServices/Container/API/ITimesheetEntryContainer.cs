// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITimesheetEntryContainer : IObjectContainer
    {
        int EmployeeId { get; }

        IEnumerable<ITimesheetEntry> TimesheetEntries { get; }
    }
}
