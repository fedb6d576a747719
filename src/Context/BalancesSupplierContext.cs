/*
 * Binds the balances-supplier container and its service to the shared UI context base class.
 * GetEmptyContainer supplies a fresh BalancesSupplierContainer. GetBalancesSupplierContainer asks
 * the service for the container with the current cache state, then returns what the base class
 * holds, with no null check and no rule injection.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class BalancesSupplierContext : UIContextBusinessContainer<IBalancesSupplierContainer, IBalancesSupplierContainerService>
    {
        public BalancesSupplierContext(IUICompanyFile companyFile) : base(companyFile) { }

        public BalancesSupplierContext(IUIContext context) : base(context) { }

        protected override IBalancesSupplierContainer GetEmptyContainer()
        {
            return new BalancesSupplierContainer();
        }
        public IBalancesSupplierContainer GetBalancesSupplierContainer()
        {
            InvokeContainerGet(() => ContainerService.GetBalancesSupplierContainer(GetCacheState()), false);

            return GetContainerObject();
        }
    }
}
