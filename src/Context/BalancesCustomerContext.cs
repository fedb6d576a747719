/*
 * Loads the customer balances container through the container service, either in its standard form
 * or with all invoices included. Each method returns the container exactly as read back after the
 * service call.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class BalancesCustomerContext : UIContextBusinessContainer<IBalancesCustomerContainer, IBalancesCustomerContainerService>
    {
        public BalancesCustomerContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        public BalancesCustomerContext(IUIContext context)
            : base(context)
        {
        }

        protected override IBalancesCustomerContainer GetEmptyContainer()
        {
            return new BalancesCustomerContainer();
        }

        /// <summary>
        /// GetCacheState is called inside the lambda, so it is read when the delegate runs. The
        /// result is returned without a null check, so callers may receive null.
        /// </summary>
        public IBalancesCustomerContainer GetBalancesCustomerContainer()
        {
            InvokeContainerGet(() => ContainerService.GetBalancesCustomerContainer(GetCacheState()));
            return GetContainerObject();
        }

        /// <summary>
        /// This differs from GetBalancesCustomerContainer only in the service method it calls. It
        /// performs the same read-back and also has no null check.
        /// </summary>
        public IBalancesCustomerContainer GetBalancesCustomerAllInvoices()
        {
            InvokeContainerGet(() => ContainerService.GetBalancesCustomerAllInvoices(GetCacheState()));
            return GetContainerObject();
        }
    }
}
