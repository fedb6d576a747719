/*
 * Business-container context for preparing bank deposits. It adds a fetch of a reversal container
 * by id and a way to pass selected item ids on to the container service. The reversal fetch
 * follows the common pattern: take the cache state, run the service call through the base fetch,
 * then read the container back.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using System.Collections.Generic;
    
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.API.Enums;
    using VALNEVIK.Huxley.UI.Framework.Exception;
    using VALNEVIK.Huxley.UI.Model.Context.Base;
    using System;


    public class PrepareBankDepositContext : UIContextBusinessContainer<IPrepareBankDepositContainer, IPrepareBankDepositContainerService>
    {
        public PrepareBankDepositContext(IUICompanyFile cf): base (cf)
        {
           
        }

        public PrepareBankDepositContext(IUIContext context) : base (context)
        {
            
        }

        protected override IPrepareBankDepositContainer GetEmptyContainer()
        {
            return new PrepareBankDepositContainer();
        }



        public IPrepareBankDepositContainer GetReversalContainerObject(int id)
        {
            // The cache state is captured before the fetch, so the lambda uses the state as it was
            // at this point.
            var cacheState = GetCacheState();
            InvokeContainerGet(() => this.ContainerService.GetReversalCompositeObjectById(cacheState, id));
            var container = this.GetContainerObject();
            if (container != null) return container;
            // A null container becomes an UnableToRetrieveContainer exception, so callers never
            // receive null from this method.
            throw new HuxleyUIException(UIExceptionCode.UnableToRetrieveContainer);
        }

        public void SaveSelectedItemIds(IList<Int32> list) 
        {
            // Forwards the list to the service without using the context's stored container.
            this.ContainerService.SavedSelectedItemIds(list);
        }
    }
}
