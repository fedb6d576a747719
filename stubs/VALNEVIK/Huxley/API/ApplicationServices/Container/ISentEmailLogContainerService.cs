// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.API.ApplicationServices.Container
{
    public interface ISentEmailLogContainerService : IObjectContainerBusinessService<ISentEmailLogContainer>
    {
        IList<ISentEmailLogProjection> GetSentEmailLog(ISentEmailLogContainer sentEmailLog);
    }
}
