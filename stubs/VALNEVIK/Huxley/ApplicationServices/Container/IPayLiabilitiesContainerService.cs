// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPayLiabilitiesContainerService : IObjectContainerBusinessService<IPayLiabilitiesContainer>
    {
        bool ProcessContainer(IPayLiabilitiesContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId);

        ICompositeObject<IPayLiabilitiesContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);

        /// <summary>
        /// The balance of the account paid from and the next event id for it.
        /// </summary>
        void SetupAccountPropertiesById(int accountId, out IAccountBalance accountBalance, out string nextEventId);

        /// <summary>
        /// How many of the given employee payments are linked to events that were deleted.
        /// </summary>
        int IsLinesToEventDeleted(IList<int> listOfEmployeePayments);
    }
}
