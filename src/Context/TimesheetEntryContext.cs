/*
 * Loads an employee's timesheet for a date range and saves timesheet entry containers. Both save
 * variants return two flags through out arguments: whether the entry is paid to the employee and
 * whether the hours are paid. Those flags are kept in fields for callers to read after processing.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class TimesheetEntryContext : UIContextProcessContainer<ITimesheetEntryContainer, ITimesheetEntryContainerService> , ITimesheetEntryContext
    {

        public TimesheetEntryContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        /// <summary>
        /// Both flags are false until a processing call runs; each processing call overwrites them.
        /// </summary>
        private bool _isPaidToEmployee;
        public bool IsPaidToEmployee
        {
            get { return _isPaidToEmployee; }
        }
        private bool _isHoursPaid;
        public bool IsHoursPaid
        {
            get { return _isHoursPaid; }
        }

        protected override ITimesheetEntryContainer GetEmptyContainer()
        {
            return new TimesheetEntryContainer();
        }

        protected override void ExecuteProcessContainer(ITimesheetEntryContainer container)
        {
            ContainerService.ProcessContainer(container, out _isPaidToEmployee, out _isHoursPaid);
        }

        protected override bool ExecuteProcessContainerWithValidation(ITimesheetEntryContainer container, List<IValidationResult> validationResults )
        {
            IEnumerable<IValidationResult> results;
            // The validated save returns the service's success value and appends its validation
            // results to the caller's list.
            var retVal = ContainerService.ProcessContainer(container, out results, out _isPaidToEmployee, out _isHoursPaid);
            validationResults.AddRange(results);
            return retVal;
        }

        #region public methods
        public ITimesheetEntryContainer GetTimesheetContainer(int employeeId, DateTime startDate, DateTime endDate)
        {

            // The cache state is taken when this method is called, before the delegate is handed
            // to InvokeContainerGet.
            var objectSetVersions = GetCacheState();
            Func<ICompositeObject<ITimesheetEntryContainer>> tmp = delegate { return ContainerService.GetTimesheetContainer(objectSetVersions, employeeId, startDate, endDate); };
            InvokeContainerGet(tmp);

            return GetContainerObject();
        }
        #endregion
    }
}
