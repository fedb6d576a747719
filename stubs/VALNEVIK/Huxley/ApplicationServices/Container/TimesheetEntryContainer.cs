// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class TimesheetEntryContainer : ITimesheetEntryContainer
    {
        public int EmployeeId { get; set; }

        public IEnumerable<ITimesheetEntry> TimesheetEntries { get; set; }
    }
}
