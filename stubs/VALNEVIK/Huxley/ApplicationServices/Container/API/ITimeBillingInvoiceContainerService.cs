// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface ITimeBillingInvoiceContainerService : IObjectContainerProcessService<ITimeBillingInvoiceContainer>
    {
        ICompositeObject<ITimeBillingInvoiceContainer> GetFilteredList(IEnumerable<IObjectSetVersion> objectSetVersions, int customerId, int? providerCardId, int? jobId, bool allJobs, bool allEmployees);

        void ProcessContainer(ITimeBillingInvoiceContainer container, ref IActivitySlipTransaction activitySlipTransaction);

        bool ProcessContainer(ITimeBillingInvoiceContainer container, out IEnumerable<IValidationResult> warnings, ref IActivitySlipTransaction activitySlipTransaction);
    }
}
