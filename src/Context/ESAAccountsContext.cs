/*
 * Binds the ESA accounts container and service to the shared UI context base class; apart from the
 * constructors, its only behaviour is GetEmptyContainer, which supplies a fresh
 * ESAAccountsContainer with no rules injected.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ESAAccountsContext : UIContextBusinessContainer<IESAAccountsContainer, IESAAccountsContainerService>
    {
        public ESAAccountsContext(IUICompanyFile companyFile) : base(companyFile) { }

        public ESAAccountsContext(IUIContext context) : base(context) { }

        protected override IESAAccountsContainer GetEmptyContainer()
        {
            return new ESAAccountsContainer();
        }
    }
}
