// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The sales and purchases steps of the easy set-up assistant load and stores the company's preferences.
    /// </summary>
    public class ESASalesContainerService : StandInContainerService<IESASalesContainer>, IESASalesContainerService
    /// The easy-setup pages for sales and purchases: they edit the company preferences and
    /// default accounts, which the screen saves through their own services; the container holds
    /// their rules, so saving it stores nothing more.
    /// </summary>
    public class ESASalesContainerService : StandInService, IESASalesContainerService
    {
        public ESASalesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IESASalesContainer> GetEsaSalesContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        public ICompositeObject<IESASalesContainer> GetEsaPurchaseContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObject(objectSetVersions);
        }

        protected override IESASalesContainer Load(int? id)
        {
            return new ESASalesContainer
            {
                CompanyPreferences = Data.Single<IIntCompanyPreferences>(SetType.CompanyPreference),
                CompanyPreferenceRules = new List<IBusinessRuleDescriptor>(),
                DefaultAccountsRules = new List<IBusinessRuleDescriptor>(),
            };
        }

        protected override void Save(IESASalesContainer container)
        {
            if (container.CompanyPreferences != null)
            {
                Data.Save(SetType.CompanyPreference, container.CompanyPreferences);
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
