// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The easy-setup pages for sales and purchases: they edit the company preferences and
    /// default accounts, which the screen saves through their own services; the container holds
    /// their rules, so saving it stores nothing more.
    /// </summary>
    public class ESASalesContainerService : StandInService, IESASalesContainerService
    {
        public ESASalesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IESASalesContainer> GetEsaPurchaseContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var container = new ESASalesContainer
            {
                CompanyPreferenceRules = new List<IBusinessRuleDescriptor>(),
                DefaultAccountsRules = new List<IBusinessRuleDescriptor>(),
            };
            return CompositeBuilder.Build<IESASalesContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public ICompositeObject<IESASalesContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions) => GetEsaPurchaseContainerObject(objectSetVersions);

        public ICompositeObject<IESASalesContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions) => GetEsaPurchaseContainerObject(objectSetVersions);

        public ICompositeObject<IESASalesContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id) => GetEsaPurchaseContainerObject(objectSetVersions);

        public bool ProcessContainer(IESASalesContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IESASalesContainer container)
        {
        }
    }
}
