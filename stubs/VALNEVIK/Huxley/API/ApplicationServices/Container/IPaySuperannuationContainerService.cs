// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.MSuper;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface IPaySuperannuationContainerService : IObjectContainerBusinessService<IPaySuperannuationContainer>
    {
        /// <summary>
        /// Processes the container and gives the composite of a new one after it; null when it was
        /// not processed.
        /// </summary>
        ICompositeObject<IPaySuperannuationContainer> ProcessContainerWithReset(IPaySuperannuationContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> validationResults);
        ICompositeObject<IPaySuperannuationContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        IJournalTransaction RecapJournalTransaction(IPaySuperannuationContainer container);
        ISuperBatchPayment AuthorisePayment(ISuperBatchPayment batchPayment);
        void GetSuperServiceBatchValidationError(IGetBatchValidationContainer containerToFetchValidation);
    }
}
