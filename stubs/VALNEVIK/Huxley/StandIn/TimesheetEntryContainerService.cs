// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// An employee's timesheet entries between two dates. Saving checks that each entry has an
    /// hourly wages category and between 0 and 24 hours, stores entries with hours, drops stored
    /// ones cleared to 0, and reports whether any of them was already paid, and whether all
    /// their hours were. The results name the entry's category and hours, the fields the entry
    /// wrapper shows.
    /// </summary>
    public class TimesheetEntryContainerService : StandInService, ITimesheetEntryContainerService
    {
        public TimesheetEntryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ITimesheetEntryContainer> GetTimesheetContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int employeeId, DateTime startDate, DateTime endDate)
        {
            var entries = Data.List<ITimesheetEntry>(SetType.TimesheetEntry)
                .Where(e => e.EmployeeId == employeeId && e.Date.Date >= startDate.Date && e.Date.Date <= endDate.Date)
                .OrderBy(e => e.Date).ThenBy(e => e.Id)
                .ToList();
            return Build(objectSetVersions, employeeId, entries);
        }

        public ICompositeObject<ITimesheetEntryContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, 0, new List<ITimesheetEntry>());
        }

        private ICompositeObject<ITimesheetEntryContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, int employeeId, List<ITimesheetEntry> entries)
        {
            return CompositeBuilder.Build<ITimesheetEntryContainer>(CompanyFile, objectSetVersions, new TimesheetEntryContainer { EmployeeId = employeeId, TimesheetEntries = entries }, false, out _);
        }

        public bool ProcessContainer(ITimesheetEntryContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _, out _);
        }

        public void ProcessContainer(ITimesheetEntryContainer container)
        {
            ProcessContainer(container, out _, out _);
        }

        public bool ProcessContainer(ITimesheetEntryContainer container, out IEnumerable<IValidationResult> warnings, out bool isPaidToEmployee, out bool isHoursPaid)
        {
            warnings = Validate(container);
            isPaidToEmployee = false;
            isHoursPaid = false;
            if (warnings.Any())
            {
                return false;
            }
            Save(container, out isPaidToEmployee, out isHoursPaid);
            return true;
        }

        public void ProcessContainer(ITimesheetEntryContainer container, out bool isPaidToEmployee, out bool isHoursPaid)
        {
            StopOnError(Validate(container));
            Save(container, out isPaidToEmployee, out isHoursPaid);
        }

        private List<IValidationResult> Validate(ITimesheetEntryContainer container)
        {
            var results = new List<IValidationResult>();
            foreach (var entry in Entries(container))
            {
                if (entry.HourlyWagesPayrollCategoryId <= 0)
                {
                    results.Add(ValidationFinding.Error(entry, nameof(ITimesheetEntry.HourlyWagesPayrollCategoryId), RuleCode.Required));
                }
                if (entry.Hours < 0 || entry.Hours > 24)
                {
                    results.Add(ValidationFinding.Error(entry, nameof(ITimesheetEntry.Hours), RuleCode.OutOfRange));
                }
            }
            return results;
        }

        private void Save(ITimesheetEntryContainer container, out bool isPaidToEmployee, out bool isHoursPaid)
        {
            var entries = Entries(container).ToList();
            foreach (var entry in entries)
            {
                if (entry.EmployeeId == 0)
                {
                    entry.EmployeeId = container.EmployeeId;
                }
                if (entry.Hours != 0)
                {
                    Record.Set(entry, "Id", Data.Save(SetType.TimesheetEntry, entry));
                }
                else if (entry.Id != 0)
                {
                    Data.Delete(SetType.TimesheetEntry, entry.Id);
                }
            }
            var withHours = entries.Where(e => e.Hours != 0).ToList();
            isPaidToEmployee = withHours.Any(e => e.HoursPaid > 0);
            isHoursPaid = withHours.Count > 0 && withHours.All(e => e.HoursPaid >= e.Hours);
        }

        private static IEnumerable<ITimesheetEntry> Entries(ITimesheetEntryContainer container)
        {
            return container.TimesheetEntries ?? Enumerable.Empty<ITimesheetEntry>();
        }
    }
}
