// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface ISalesRegisterContainerService : IObjectContainerBusinessService<ISalesRegisterContainer>
    {
        ICompositeObject<ISalesRegisterContainer> GetAllSaleRegisterSummary(IEnumerable<IObjectSetVersion> objectSetVersions, int? cardId, DateTime? from, DateTime? to);

        ICompositeObject<ISalesRegisterContainer> GetSaleReturnsSummary(int? cardId);

        IDictionary<string, int> GetAttachmentCounts(string saleTypeKey, IEnumerable<string> saleUids);
    }
}
