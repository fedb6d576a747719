/*
 * Fetches auto-build item summaries through the container service, either for all items or for a
 * given list of item ids. Both overloads read the cache state, run the service call through
 * InvokeContainerGet, and read the container back. They return only the AutoBuildItemList from
 * that container. A missing container or a null list raises ContainerObjectIsNull, while an empty
 * list is returned as it is.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class AutoBuildItemContext: UIContextBusinessContainer<IAutoBuildItemContainer, IAutoBuildItemContainerService>
    {
        public AutoBuildItemContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public AutoBuildItemContext(IUIContext context) : base(context)
        {
        }

        
        /// <summary>
        /// Requests summaries without an item filter, passing only the cache state to the service.
        /// </summary>
        public IList<IAutoBuildItemSummary> GetAutoBuildItemSummary()
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetAutoBuildItemCompositeObject(cacheState));

            var objectContainer = GetContainerObject();
            if (objectContainer != null && objectContainer.AutoBuildItemList != null)
            {
                return objectContainer.AutoBuildItemList;
            }
            throw new HuxleyUIException(UIExceptionCode.ContainerObjectIsNull);
        }

        /// <summary>
        /// The item id list goes unchanged to the service, which decides which summaries the
        /// container carries.
        /// </summary>
        public IList<IAutoBuildItemSummary> GetAutoBuildItemSummary(IList<int> itemIdList)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetAutoBuildItemCompositeObject(cacheState, itemIdList));

            var objectContainer = GetContainerObject();
            if (objectContainer != null && objectContainer.AutoBuildItemList != null)
            {
                return objectContainer.AutoBuildItemList;
            }
            // Reached when either the container or its AutoBuildItemList is null. Callers
            // therefore never receive a null list.
            throw new HuxleyUIException(UIExceptionCode.ContainerObjectIsNull);
        }
    }
}
