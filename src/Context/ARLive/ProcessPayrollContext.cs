/*
 * Runs a payroll pay run for the UI over a pay-run container held by the base class. It covers
 * initiating or starting a run, loading timesheets, building employee payment templates, saving,
 * loading or deleting a pay-run document, and executing payments. The container's HasActivePayrun
 * flag gates the flow. StartPayRun and RebuildEmployeePayrollTemplates skip service work when the
 * flag is set, ExecutePayRun and PayrunDataValidationForStp throw when it is not, and
 * LoadPayRunDocument sets it when a saved document exists. ExecutePayRun leaves per-payment-method
 * totals in PayRunSummary. Single touch payroll checks use separate services, and their errors are
 * rewritten into display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.DTO;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ServiceModel.Serialization;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Infrastructure;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.Base;
using VALNEVIK.Huxley.UI.Framework.DataProvider;
using VALNEVIK.Huxley.UI.Model.Base.StpServices;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ProcessPayroll.ARLive;
using VALNEVIK.Huxley.Utilities;


namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class ProcessPayrollContext : UIContextContainer<IPayRunContainer, IPayRunContainerService>, IPayRunContext
    {
        public ProcessPayrollContext(IUICompanyFile companyFile) : base(companyFile) { }

        public ProcessPayrollContext(IUIContext context) : base(context) { }

        public IPayRunContainer LoadTimeSheets(IPayRunParameters parameters)
        {
            // Timesheet summaries are written onto the current container, which is returned as is;
            // the container is not reloaded.
            var payRunContainer = GetContainerObject();
            var startPayRunContainer = new StartPayRunContainer { PayRunParameters = parameters };
            payRunContainer.PayrollTimesheetSummaries = ContainerService.LoadTimeSheets(startPayRunContainer);

            return payRunContainer;
        }

        public void ResetSavedPayRunDocumentParameters()
        {
            var payRunContainerObject = GetContainerObject();
            // Clears both the flag and the saved parameters, whereas ResetHasActivePayrun clears
            // only the flag.
            payRunContainerObject.HasActivePayrun = false;
            payRunContainerObject.SavedPayRunDocumentParameters = null;
        }

        public void ResetHasActivePayrun()
        {
            GetContainerObject().HasActivePayrun = false;
        }

        protected override void Dispose(bool disposing)
        {
            // The container is reset only on explicit disposal, before the base class disposes.
            if(disposing)
                ResetContainer();
            base.Dispose(disposing);
        }

        public void AddPayrollCategories(int employeePayrollDetailId, int[] addedPayrollCategories)
        {
            ContainerService.AddPayrollCategories(employeePayrollDetailId, addedPayrollCategories);
        }

        /// <summary>
        /// Reads the flag from the current container on every access; nothing is cached here.
        /// </summary>
        public bool HasActivePayRun => GetContainerObject().HasActivePayrun;

        public IPayRunContainer InitiatePayRun(IPayRunParameters parameters)
        {
            var startPayRunContainer = new StartPayRunContainer {PayRunParameters = parameters};
            // GetCacheState is called inside the lambda, so the cache state is read when the base
            // invokes the call, not before.
            InvokeContainerGet(() => ContainerService.InitiatePayRun(GetCacheState(), startPayRunContainer), true);
            return GetContainerObject();
        }

        public void LoadPayRunDocument()
        {
            var payRunDocument = ContainerService.LoadPayRunDocument();
            var payRunContainer = GetContainerObject();
            // With no saved document, the container is left untouched, including its
            // HasActivePayrun flag.
            if (payRunDocument != null)
            {
                // Marking the run active means StartPayRun keeps these restored values instead of
                // starting a new run, and RebuildEmployeePayrollTemplates keeps the restored
                // templates.
                payRunContainer.HasActivePayrun = true;
                payRunContainer.PayRunParameters = payRunDocument.PayRunParameters;
                payRunContainer.PayRun = payRunDocument.PayRun;
                payRunContainer.ReferenceDataContainer = payRunDocument.ReferenceDataContainer;
                payRunContainer.EmployeePaymentTemplates = payRunDocument.EmployeePaymentTemplates;
                payRunContainer.PayRunUIOnlyData = payRunDocument.PayRunUIOnlyData;
            }
        }

        public IPayRunContainer StartPayRun(IPayRunParameters parameters,IList<ITimesheetEntryCalculationProjection> unprocessedTimesheetSelections)
        {
            var existingPayRunContainer = GetContainerObject();
            // The service starts a new run only when none is active; the unprocessed timesheet
            // selections are attached to the container in both cases.
            if (!existingPayRunContainer.HasActivePayrun)
            {
                var startPayRunContainer = new StartPayRunContainer {PayRunParameters = parameters};
                InvokeContainerGet(() => ContainerService.StartPayRun(GetCacheState(), startPayRunContainer), true);
            }
            var payRunContainer = GetContainerObject();
            payRunContainer.UnprocessedTimesheetSelections = unprocessedTimesheetSelections;

            return payRunContainer;
        }
        public bool CheckAdjustmentRequired()
        {
            // Compares the container's payment date with the client's current date through
            // IsPastDateInCurrentFinancialYearAU.
            return GetContainerObject().PayRunParameters.PaymentDate.IsPastDateInCurrentFinancialYearAU(
                DateUtility.TodayForClient.Invoke());
        }

        public IEnumerable<IValidationResult> ExecutePayRun(IList<IEmployeePaymentTemplate> employeePaymentTemplates,
            DateTime dateOccured, string authToken, Guid payrunId, bool isAdjustment = false)
        {
            // Cleared first, so if validation or the service call throws, PayRunSummary is null
            // rather than holding a previous run's totals.
            PayRunSummary = null;
            var container = GetContainerObject();

            if (!container.HasActivePayrun)
                throw new InvalidOperationException("There is no active payrun.");

            var service = CreateService<IProcessEmployeePaymentsContainerService>(false);

            // Combines the active pay run, the frequency and multiple-employees choice from the
            // run filter, and the user identity from CloudContext; PayrunDataValidationForStp
            // builds the same shape.
            var processEmployeePaymentsContainer = new ProcessEmployeePaymentsContainer
            {
                EmployeePaymentTemplates = employeePaymentTemplates,
                IsAdjustment = isAdjustment,
                PayRun = container.PayRun,
                PaymentFrequency = container.PayRunParameters.Filter.PaymentFrequency,
                MultipleEmployees = container.PayRunParameters.Filter.MultipleEmployees,
                IgnoreWarnings = true,
                DateOccurred = dateOccured,
                AuthToken = authToken,
                UserId = CloudContext.MyUserId,
                Username = CloudContext.LoggedInMyUsername,
                IsStpRegistered = IsStpRegistered,
                PayrunId = payrunId
            };

            var processEmployeePaymentsResult = service.ProcessEmployeePayments(processEmployeePaymentsContainer);
            // The summary projections are mapped before the validation results are returned, so
            // PayRunSummary is set whenever the service call returns.
            PayRunSummary = ProcessPayRunSummary(processEmployeePaymentsResult.PayRunSummary);
            return processEmployeePaymentsResult.ValidationResults;
        }

       private static List<ProcessPayrollResults> ProcessPayRunSummary(IEnumerable<IPayRunSummaryProjection> results)
        {
            // A null input gives null through the null-conditional; otherwise there is one
            // ProcessPayrollResults per projection, in input order.
            return results?.Select(a => new ProcessPayrollResults(a.PaymentMethod, a.TotalCount, a.TotalAmount, a.AccountId)).ToList();
        }


        protected override void ExtractCustomSerializedObjects(ICompositeObject<IPayRunContainer> compositeObject)
        {
            // With no container there is nothing to fill, so the serialized data is not touched.
            if (compositeObject.ObjectContainer == null)
                return;
            var serializer = new JsonSerializer();
            // The reference data comes from the "ReferenceDataContainer" entry of the serialized
            // data and is deserialized with JsonSerializer.
            compositeObject.ObjectContainer.ReferenceDataContainer = serializer.Deserialize<IPayRunReferenceDataContainer>(compositeObject.SerializedData["ReferenceDataContainer"]);
        }
        
        public void RebuildEmployeePayrollTemplates()
        {
            var container = GetContainerObject();
            // When a run is already active, its templates are kept; otherwise they are built from
            // the reference data, pay run and unprocessed timesheets. The flag is set afterwards
            // in either case, so a second call does not rebuild.
            if (!container.HasActivePayrun)
            {
                var referenceContainer = CompanyFile.CreateService<IPayRunTemplateContainerService>().CreateEmployeeTemplates(
                    new PayRunTemplateReferenceDataContainer
                    {
                        ReferenceDataContainer = container.ReferenceDataContainer,
                        PayRun = container.PayRun,
                        UnprocessedTimesheets = container.UnprocessedTimesheetSelections
                    });
                container.EmployeePaymentTemplates = referenceContainer.EmployeePaymentTemplates;
                container.NeedCheckSGAmountForUnderEighteenEmployee = referenceContainer.NeedCheckSGAmountForUnderEighteenEmployee;
            }
            container.HasActivePayrun = true;
        }

        public void SavePayRunDocument(int[] checkedEmployeeIds)
        {
            var payRunContainer = GetContainerObject();
            // The checked employee IDs go into a new dynamic UI-only data object, which replaces
            // any previous one before the whole container is saved.
            var payRunUIOnlyData = ARLiveDynamicType<IPayRunUIOnlyData>.NewInstance();
            payRunUIOnlyData.CheckedEmployeeIds = checkedEmployeeIds;
            payRunContainer.PayRunUIOnlyData = payRunUIOnlyData;
            ContainerService.SavePayRunDocument(payRunContainer);
        }

        public void DeletePayRunDocument()
        {
            ContainerService.DeletePayRunDocument();
        }

        public List<ProcessPayrollResults> PayRunSummary { get; set; }

        /// <summary>
        /// Collects business and pay-run errors, then each employee's errors, rewriting each item's
        /// Text in place. For example, Concept "Payer", Text "Missing" and ErrorCode "X1" become
        /// "Payer Error: Missing (ATO error code: X1)"; employee items also get the employee name
        /// and " - " in front.
        /// </summary>
        private IEnumerable<IPayrunValidationError> ConvertValidationResult(ISingleTouchPayrollDataValidationResult validationResult)
        {
            var payrunValidationErrors = new List<IPayrunValidationError>();

            // A missing error group is treated as empty, so null BusinessErrors or PayrunErrors
            // add nothing.
            payrunValidationErrors.AddRange(validationResult.BusinessErrors?.Errors ?? new List<IPayrunValidationError>());
            payrunValidationErrors.AddRange(validationResult.PayrunErrors?.Errors ?? new List<IPayrunValidationError>());

            payrunValidationErrors.ForEach(item => { item.Text = $"{item.Concept} Error: {item.Text} (ATO error code: {item.ErrorCode})"; });

            validationResult.EmployeeErrors?.ForEach(employeeError =>
            {
                employeeError.Errors.ForEach(item =>
                {
                    item.Text = $"{employeeError.Name} - {item.Concept} Error: {item.Text} (ATO error code: {item.ErrorCode})";
                    payrunValidationErrors.Add(item);
                });
            });

            return payrunValidationErrors;
        }

        public IEnumerable<IValidationResult> ValidatePayrunForStp(ISingleTouchPayrollReadinessCheckFilter filter)
        {
            var container = new SingleTouchPayrollContainer
            {
                SingleTouchPayrollReadinessCheckFilter = filter
            };

            var service = CreateService<ISingleTouchPayrollContainerService>(false);

            try
            {
                return service.GetValidationResults(container);
            }
            catch (HuxleySingleTouchPayrollReadinessCheckServiceException)
            {
                // A readiness check exception is turned into an empty result list rather than
                // passed to the caller.
                return new List<IValidationResult>();
            }
        }

        public IEnumerable<IPayrunValidationError> PayrunDataValidationForStp(IEnumerable<IEmployeePaymentTemplate> employeePaymentTemplates, IPayRunContainer container, DateTime dateOccured, string authToken, Guid payrunId, bool isAdjustment = false)
        {
            // Checks the container passed in, not the one held by this context.
            if (!container.HasActivePayrun)
            {
                throw new InvalidOperationException("There is no active payrun.");
            }

            var service = CreateService<IProcessEmployeePaymentsContainerService>(false);

            var processEmployeePaymentsContainer = new ProcessEmployeePaymentsContainer
            {
                EmployeePaymentTemplates = employeePaymentTemplates,
                IsAdjustment = isAdjustment,
                PayRun = container.PayRun,
                PaymentFrequency = container.PayRunParameters.Filter.PaymentFrequency,
                MultipleEmployees = container.PayRunParameters.Filter.MultipleEmployees,
                IgnoreWarnings = true,
                DateOccurred = dateOccured,
                AuthToken = authToken,
                UserId = CloudContext.MyUserId,
                Username = CloudContext.LoggedInMyUsername,
                IsStpRegistered = IsStpRegistered,
                PayrunId = payrunId
            };

            var validationResult = service.ProcessPayRunDataValidation(processEmployeePaymentsContainer);

            return ConvertValidationResult(validationResult);
        }

        public ISendAllPayEventsContainerResult SendAllPayEvents(string authToken)
        {
            var service = CreateService<IProcessEmployeePaymentsContainerService>(false);
            // Carries only the auth token and user identity; no pay-run data from the container is
            // sent.
            var container = new SendAllPayEventsContainer
            {
                AuthToken = authToken,
                UserId = CloudContext.MyUserId,
                Username = CloudContext.LoggedInMyUsername
            };

            return service.ProcessSendAllPayEvents(container);
        }
    }
}
