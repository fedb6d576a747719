// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IApplyToPurchaseContainerService : IObjectContainerBusinessService<IApplyToPurchaseContainer>
    {
        ICompositeObject<IApplyToPurchaseContainer> GetNewCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int linkPurchaseId);
        ICompositeObject<IApplyToPurchaseContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        bool ProcessContainerApplyToPurchase(IApplyToPurchaseContainer container, out IEnumerable<IValidationResult> validationResults, out IApplyToPurchaseContainer outputContainer);
    }
}
