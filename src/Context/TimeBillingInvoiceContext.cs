/*
 * Loads filtered activity summaries for time-billing invoices and processes the resulting
 * container through the container service. Both processing paths pass the _activitySlipTransaction
 * field by ref. That way the service can replace it, and the value carries over from one process
 * call to the next. After processing, callers read the current transaction through
 * ReturnActivitySlipTransaction.
 */
using System.Collections.Generic;
using System.ServiceModel;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class TimeBillingInvoiceContext: UIContextProcessContainer<ITimeBillingInvoiceContainer, ITimeBillingInvoiceContainerService>
    {
        /// <summary>
        /// Shared by both processing overrides and passed by ref, so whatever the service leaves
        /// here becomes the input to the next process call.
        /// </summary>
        private IActivitySlipTransaction _activitySlipTransaction;

        public TimeBillingInvoiceContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        protected override ITimeBillingInvoiceContainer GetEmptyContainer()
        {
            return new TimeBillingInvoiceContainer();
        }

        /// <summary>
        /// The customer id is required, while the provider card and job ids are nullable. All of
        /// them, along with the allJobs and allEmployees flags, go unchanged to the service's
        /// GetFilteredList.
        /// </summary>
        public ITimeBillingInvoiceContainer GetFilteredActivitySummaries(int customerId, int? providerCardId, int? jobId,
                                                                    bool allJobs, bool allEmployees)
        {
            InvokeContainerGet(() => ContainerService.GetFilteredList(GetCacheState(),
                customerId, providerCardId, jobId, allJobs, allEmployees));

            return GetContainerObject();
        }

        protected override void ExecuteProcessContainer(ITimeBillingInvoiceContainer container)
        {
            ContainerService.ProcessContainer(container, ref _activitySlipTransaction);
        }

        /// <summary>
        /// The service's validation results are appended to the caller's list, and its success flag
        /// is returned as it is.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(ITimeBillingInvoiceContainer container, List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> validationresults;
            var result = ContainerService.ProcessContainer(container, out validationresults, ref _activitySlipTransaction);
            validationResults.AddRange(validationresults);
            return result;
        }

        /// <summary>
        /// Exposes the transaction as left by the most recent process call. It is null until
        /// processing has assigned one.
        /// </summary>
        public IActivitySlipTransaction ReturnActivitySlipTransaction => _activitySlipTransaction;
    }
}
