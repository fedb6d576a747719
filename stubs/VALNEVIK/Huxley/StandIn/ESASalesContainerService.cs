// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The easy-setup pages for sales and purchases: the container holds the rules of the company
    /// preferences and default accounts and the company preferences themselves; saving it stores
    /// the preferences it carries (the purchases page saves them through their own service).
    /// </summary>
    public class ESASalesContainerService : StandInContainerService<IESASalesContainer>, IESASalesContainerService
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
        }
    }
}
