/*
 * Provides a business-container context for sales settings that also turns business rules carried
 * by the container into UI rules. A newly built empty container and one fetched from the service
 * both pass through the same rule injection. Company preference rules and default account rules
 * are therefore registered for their UI types before any container is handed back.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;
using UIExceptionCode = VALNEVIK.Huxley.UI.API.Enums.UIExceptionCode;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ESASalesContext : UIContextBusinessContainer<IESASalesContainer, IESASalesContainerService>
    {
        public ESASalesContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public ESASalesContext(IUIContext context) : base(context)
        {
        }

        protected override IESASalesContainer GetEmptyContainer()
        {
            var container = new ESASalesContainer();
            InjectBussinessRules(container);
            return container;
        }

        public IESASalesContainer GetEsaContainerObject()
        {
            // GetContainerObject reads back what this fetch produced. A null result raises
            // UnableToRetrieveContainer instead of being returned.
            InvokeContainerGet(() => ContainerService.GetEsaSalesContainerObject(GetCacheState()));
            var container = GetContainerObject();
            if (container == null)
                throw new HuxleyUIException(UIExceptionCode.UnableToRetrieveContainer);
            InjectBussinessRules(container);
            return container;
        }
        
        /// <summary>
        /// Converts the two rule sets the container carries into UI rules for UICompanyPreferences
        /// and UIDefaultAccountsFlat, and registers each set on this context.
        /// </summary>
        void InjectBussinessRules(IESASalesContainer container)
        {
            SetObjectRules(typeof(UICompanyPreferences),
                UIRuleConversion.ConvertBusRulesToUIRules(typeof(UICompanyPreferences),
                    container.CompanyPreferenceRules));
            SetObjectRules(typeof(UIDefaultAccountsFlat),
                UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIDefaultAccountsFlat), container.DefaultAccountsRules));
        }
    }
}
