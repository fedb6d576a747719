// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Sends the cached sets whose stored version differs from the client's; the container tells
    /// whether any did.
    /// </summary>
    public class CacheRefreshService : StandInService, ICacheRefreshService
    {
        public CacheRefreshService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<ICacheRefresh> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = Record.Create<ICacheRefresh>();
            var composite = CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out var anythingWasStale);
            Record.Set(container, "AnythingWasStale", anythingWasStale);
            return composite;
        }
    }
}
