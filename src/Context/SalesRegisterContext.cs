/*
 * Business-container context for the sales register. The summary query runs through the base fetch
 * and is read back from the context. The returns summary and attachment counts call the container
 * service directly instead of going through the base fetch.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class SalesRegisterContext : UIContextBusinessContainer<ISalesRegisterContainer, ISalesRegisterContainerService>
    {
        public SalesRegisterContext(IUICompanyFile cf): base (cf)
        {
           
        }

        public ISalesRegisterContainer GetAllSaleRegisterSummary(int? cardId, DateTime? from, DateTime? to)
        {
            // The cache state is taken before the fetch, and null card id or dates are passed on
            // as given.
            var cacheState = GetCacheState();

            this.InvokeContainerGet(() => this.ContainerService.GetAllSaleRegisterSummary(cacheState, cardId, from, to));

            // Returned without a null check, unlike the fetches in some other contexts.
            return this.GetContainerObject();
        }

        protected override ISalesRegisterContainer GetEmptyContainer()
        {
            return new SalesRegisterContainer();
        }

        public ISalesRegisterContainer GetSaleReturnsSummary(int? cardId)
        {
            // No cache state is sent; the method returns the ObjectContainer of the service's
            // result.
            var returnBase = this.ContainerService.GetSaleReturnsSummary(cardId);

            return returnBase.ObjectContainer;
        }

        public IDictionary<string, int> GetAttachmentCounts(string saleTypeKey, IEnumerable<string> saleUids)
        {
            return ContainerService.GetAttachmentCounts(saleTypeKey, saleUids);
        }
    }
}
