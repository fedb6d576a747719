/*
 * Builds new bank deposit adjustment containers for a given account through the container service.
 * It throws ContainerObjectIsNull when the service produces no container.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Core;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class BankDepositAdjustmentsContext : UIContextBusinessContainer<IBankDepositAdjustmentsContainer, IBankDepositAdjustmentsContainerService>
    {
        public BankDepositAdjustmentsContext(IUICompanyFile cf)
            : base(cf)
        {
        }

        protected override IBankDepositAdjustmentsContainer GetEmptyContainer()
        {
            return new BankDepositAdjustmentsContainer();
        }

        /// <summary>
        /// The id is the account the new adjustments container is built for, not the id of an
        /// existing adjustment. The cache state is read when the service delegate runs. A null
        /// result raises an exception instead of reaching the caller.
        /// </summary>
        public IBankDepositAdjustmentsContainer GetNewContainerObjectByAccountId(int id)
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainerByAccountId(GetCacheState(), id));
            var container = GetContainerObject();
            if (container == null)
            {
                throw new HuxleyUIException(UIExceptionCode.ContainerObjectIsNull);
            }
            return container;
        }
    }
}
