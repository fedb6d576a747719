/*
 * Loads the ESA purchase container from its service and attaches UI validation rules to it. The
 * empty container and the fetched one both go through InjectBussinessRules, which converts the
 * container's company-preference and default-account business rules into UI rules for the matching
 * facade types. GetEsaContainerObject fetches with the current cache state and throws
 * HuxleyUIException when nothing was loaded, so callers never receive null.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.Setup;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ESAPurchaseContext : UIContextBusinessContainer<IESASalesContainer, IESASalesContainerService>
    {
        public ESAPurchaseContext(IUICompanyFile companyFile) : base(companyFile) { }

        public ESAPurchaseContext(IUIContext context) : base(context) { }

        protected override IESASalesContainer GetEmptyContainer()
        {
            var container = new ESASalesContainer();
            // Injected here too, so a blank container carries the same UI rules as a loaded one.
            InjectBussinessRules(container);
            return container;
        }

        public IESASalesContainer GetEsaContainerObject()
        {
            InvokeContainerGet(() => ContainerService.GetEsaPurchaseContainerObject(GetCacheState()), false);

            var container = GetContainerObject();

            if (container == null)
                throw new HuxleyUIException(API.Enums.UIExceptionCode.CannotFindContainerObject);

            InjectBussinessRules(container);
            return container;
        }

        private void InjectBussinessRules(IESASalesContainer container)
        {
            // Rules are read from the container itself, so they follow whatever rule sets the
            // service returned.
            SetObjectRules(typeof(UICompanyPreferences), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UICompanyPreferences), container.CompanyPreferenceRules));
            SetObjectRules(typeof(UIDefaultAccount), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIDefaultAccount), container.DefaultAccountsRules));
        }
    }
}
