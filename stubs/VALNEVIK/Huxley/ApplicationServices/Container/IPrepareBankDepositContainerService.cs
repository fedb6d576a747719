// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPrepareBankDepositContainerService : IObjectContainerBusinessService<IPrepareBankDepositContainer>
    {
        ICompositeObject<IPrepareBankDepositContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        void SavedSelectedItemIds(IList<int> list);
    }
}
