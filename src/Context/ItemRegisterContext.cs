/*
 * Fetches an item register list for a date range, optionally limited to one item, through a
 * context derived from UIContextContainer.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.Utilities;
using System;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context wrapper that is responsible for handling the business operations of <see cref="IItemRegisterContainer"/>
    /// </summary>
    public class ItemRegisterContext
        : UIContextContainer<IItemRegisterContainer, IItemRegisterContainerService>
    {
        public ItemRegisterContext(IUICompanyFile companyFile) : base(companyFile) { }

        public ItemRegisterContext(IUIContext context) : base(context) { }

        public IItemRegisterContainer GetItemRegisterList(DateTime fromDate, DateTime toDate, int? itemId)
        {
            // The client's current date is passed along with the requested range, and a null
            // itemId reaches the service unchanged. GetCacheState is called inside the lambda, so
            // it is read when the delegate runs.
            InvokeContainerGet(() => ContainerService.GetItemRegisterList(GetCacheState(), DateUtility.TodayForClient(), fromDate, toDate, itemId));
            // The result is read back only after the fetch, so these two calls must stay in this
            // order.
            return GetContainerObject();
        }
    }
}
