// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IManagePaymentsContainerService : IObjectContainerBusinessService<IManagePaymentsContainer>
    {
        IList<IBatchPaymentStatusProjection> GetBatchPaymentStatus(IManagePaymentsContainer batchIdsToFetch);
    }
}
