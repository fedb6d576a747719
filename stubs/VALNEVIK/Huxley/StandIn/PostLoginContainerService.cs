// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// After sign-in: the company records the client does not hold yet and the cached sets that
    /// changed.
    /// </summary>
    public class PostLoginContainerService : StandInService, IPostLoginContainerService
    {
        public PostLoginContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPostLoginContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, Record.Create<IPostLoginContainer>(), true, out _);
        }
    }
}
