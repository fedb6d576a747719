/*
 * Context for historical sales. It supplies an empty HistoricalSaleContainer to the base class and
 * loads a reversal container by id, raising HuxleyUIException when no container results.
 */
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Shared.CrossCutting.ServiceModelExtensions.ClientProxy;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class HistoricalSaleContext : UIContextBusinessContainer<IHistoricalSaleContainer, IHistoricalSaleContainerService>
    {
        public HistoricalSaleContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public HistoricalSaleContext(IUIContext context) : base(context)
        {
        }


        protected override IHistoricalSaleContainer GetEmptyContainer()
        {
            return new HistoricalSaleContainer(); 
        }
        public IHistoricalSaleContainer GetReversalContainerObject(int id)
        {
            // The cache state is read once before the fetch and captured by the lambda, instead of
            // being read when the service call executes.
            var _cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(_cacheState, id));
            // A missing container becomes UIExceptionContainerNull rather than a null return. On
            // success, GetContainerObject is read a second time for the return value.
            if (GetContainerObject() != null)
                return GetContainerObject();
            throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
        }
    }
}
