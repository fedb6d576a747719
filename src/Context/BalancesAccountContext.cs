/*
 * Provides the UI context for account balances on top of the generic business-container base. The
 * base class gets its blank containers from GetEmptyContainer, and GetBalancesAccountContainer
 * fetches a populated one through the container service. The fetched container is not taken from
 * the lambda; it is read back through GetContainerObject after InvokeContainerGet has run, so the
 * fetch must come before the read.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class for account balances
    /// </summary>
    public class BalancesAccountContext :
       UIContextBusinessContainer<IBalancesAccountContainer, IBalancesAccountContainerService>,
       IBalancesAccountContext
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="companyFile"></param>
        public BalancesAccountContext(IUICompanyFile companyFile) :
            base(companyFile
            )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BalancesAccountContext"/> class.
        /// </summary>
        /// <param name="context">Parent context</param>
        public BalancesAccountContext(IUIContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Called by the base class rather than by callers here, and builds a new, unpopulated
        /// container on every call.
        /// </summary>
        protected override IBalancesAccountContainer GetEmptyContainer()
        {
            return new BalancesAccountContainer();
        }

        /// <summary>
        /// Unlike several sibling lookups, this has no null check, so a null from
        /// GetContainerObject reaches the caller instead of raising HuxleyUIException.
        /// </summary>
        public IBalancesAccountContainer GetBalancesAccountContainer(bool isConversionMonthTheStartMonthOfFinancialYear)
        {
            // GetCacheState is called inside the lambda, so the cache state is read when the
            // service call runs. The flag is passed through unchanged.
            InvokeContainerGet(() =>
                ContainerService.GetBalancesAccountContainer(GetCacheState(), isConversionMonthTheStartMonthOfFinancialYear));
            return GetContainerObject();
        }
    }
}
