/*
 * Binds the manage-payments container and its service to the generic business-container context.
 * It supplies the blank container used when processing and passes batch status queries straight to
 * the container service.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context.ARLive
{
    public class ManagePaymentsContext : UIContextBusinessContainer<IManagePaymentsContainer, IManagePaymentsContainerService>, IManagePaymentsContext
    {
        public ManagePaymentsContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public ManagePaymentsContext(IUIContext context) : base(context)
        {
        }

        /// <summary>
        /// The process base swaps this blank instance in before collecting user input for a save.
        /// Returning null would make processing throw EmptyContainerMissing.
        /// </summary>
        protected override IManagePaymentsContainer GetEmptyContainer()
        {
            return new ManagePaymentsContainer();
        }

        /// <summary>
        /// Uses the container given, not the one this context has loaded, and leaves the cached
        /// container untouched.
        /// </summary>
        public IList<IBatchPaymentStatusProjection> GetBatchPaymentStatus(IManagePaymentsContainer batchIdsToFetch)
        {
            return ContainerService.GetBatchPaymentStatus(batchIdsToFetch);
        }
    }
}
