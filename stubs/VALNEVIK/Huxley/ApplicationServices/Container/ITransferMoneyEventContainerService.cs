// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ITransferMoneyEventContainerService : IObjectContainerBusinessService<ITransferMoneyEventContainer>
    {
        void ProcessContainerTransferMoney(ITransferMoneyEventContainer container, out ITransferMoneyEventContainerResult result);
        bool ProcessContainerTransferMoney(ITransferMoneyEventContainer container, out ITransferMoneyEventContainerResultWithValidation result);
        ICompositeObject<ITransferMoneyEventContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        ICompositeObject<ITransferMoneyEventContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId);
    }
}
