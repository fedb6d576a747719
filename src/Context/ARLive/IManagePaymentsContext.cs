/*
 * Provides a container business context for managing payments, adding a batch payment status query
 * to the generic container operations.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Events.Payroll;
using VALNEVIK.Huxley.API.Repositories.PayrollAU;
using VALNEVIK.Huxley.API.Rules.Payroll;
using VALNEVIK.Huxley.API.Rules;
using VALNEVIK.Huxley.API.Services.ARLive.Payroll;
using VALNEVIK.Huxley.API.Services.Payroll;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public interface IManagePaymentsContext : IUIContainerBusinessContext<IManagePaymentsContainer>
    {
        /// <summary>
        /// The argument reuses the context's own container type as the query input, named for the
        /// batch ids it carries, and a list of status projections comes back.
        /// </summary>
        IList<IBatchPaymentStatusProjection> GetBatchPaymentStatus(IManagePaymentsContainer batchIdsToFetch);
    }
}
