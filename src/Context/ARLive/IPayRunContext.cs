/*
 * Exposes the pay run workflow to the UI: creating or loading a pay run container, executing it
 * with a list of employee payment templates, validating for Stp, and sending all pay events. It
 * also manages a saved pay run document that can be saved with the checked employee ids, loaded,
 * reset or deleted. A pay run summary list and an active pay run flag, which can be reset, are
 * also exposed.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Events.Payroll;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface IPayRunContext : IUIContext
    {
        List<ProcessPayrollResults> PayRunSummary { get; set; }
        bool HasActivePayRun { get; }

        void DeletePayRunDocument();
        void ResetSavedPayRunDocumentParameters();
        void ResetHasActivePayrun();
        void AddPayrollCategories(int employeePayrollDetailId, int[] addedPayrollCategories);
        IEnumerable<IValidationResult> ValidatePayrunForStp(ISingleTouchPayrollReadinessCheckFilter filter);
        bool CheckAdjustmentRequired();

        IPayRunContainer GetContainerObject();
        /// <summary>
        /// Builds the pay run container from the parameters alone, without any timesheet
        /// selections.
        /// </summary>
        IPayRunContainer InitiatePayRun(IPayRunParameters parameters);
        /// <summary>
        /// Unlike InitiatePayRun, this also takes the unprocessed timesheet selections.
        /// </summary>
        IPayRunContainer StartPayRun(IPayRunParameters parameters, IList<ITimesheetEntryCalculationProjection> unprocessedTimesheetSelections);
        /// <summary>
        /// isAdjustment defaults to false when omitted. PayrunDataValidationForStp takes the same
        /// arguments plus the container.
        /// </summary>
        IEnumerable<IValidationResult> ExecutePayRun(IList<IEmployeePaymentTemplate> employeePaymentTemplates, DateTime dateOccured, string authToken, Guid payRunId, bool isAdjustment = false);
        IEnumerable<IPayrunValidationError> PayrunDataValidationForStp(IEnumerable<IEmployeePaymentTemplate> employeePaymentTemplates, IPayRunContainer container, DateTime dateOccured, string authToken, Guid payrunId, bool isAdjustment = false);
        ISendAllPayEventsContainerResult SendAllPayEvents(string authToken);
        void RebuildEmployeePayrollTemplates();
        void SavePayRunDocument(int[] checkedEmployeeIds);
        void LoadPayRunDocument();
        IPayRunContainer LoadTimeSheets(IPayRunParameters parameters);
    }
}
