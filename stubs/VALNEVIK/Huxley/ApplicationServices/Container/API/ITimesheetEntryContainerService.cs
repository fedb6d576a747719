// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITimesheetEntryContainerService : IObjectContainerProcessService<ITimesheetEntryContainer>
    {
        ICompositeObject<ITimesheetEntryContainer> GetTimesheetContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int employeeId, DateTime startDate, DateTime endDate);

        void ProcessContainer(ITimesheetEntryContainer container, out bool isPaidToEmployee, out bool isHoursPaid);

        bool ProcessContainer(ITimesheetEntryContainer container, out IEnumerable<IValidationResult> warnings, out bool isPaidToEmployee, out bool isHoursPaid);
    }
}
