// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPurchaseRegisterContainerService : IObjectContainerBusinessService<IPurchaseRegisterContainer>
    {
        ICompositeObject<IPurchaseRegisterContainer> GetAllPurchaseRegisterSummary(IEnumerable<IObjectSetVersion> objectSetVersions, int? cardId, DateTime? from, DateTime? to);
        IDictionary<string, int> GetAttachmentCounts(IEnumerable<string> purchaseUids);
    }
}
