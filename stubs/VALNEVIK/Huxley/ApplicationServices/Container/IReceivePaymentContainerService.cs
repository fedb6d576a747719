// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.API.Base;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IReceivePaymentContainerService : IObjectContainerBusinessService<IReceivePaymentContainer>
    {
        void ProcessContainerApplyToSale(IReceivePaymentContainer container);

        bool ProcessContainerApplyToSale(IReceivePaymentContainer container, out IEnumerable<IValidationResult> validationResults);

        void ProcessContainerRecPayment(IReceivePaymentContainer container, out IReceivePaymentContainerResult result);

        bool ProcessContainerRecPayment(IReceivePaymentContainer container, out IReceivePaymentContainerResultWithValidation result);

        ICompositeObject<IReceivePaymentContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);

        ICompositeObject<IReceivePaymentContainer> GetNewContainerObjectForCard(IEnumerable<IObjectSetVersion> objectSetVersions, int cardId);
    }
}
