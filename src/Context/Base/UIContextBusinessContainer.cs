/*
 * Adds loading by id and loading of a new object to the process container context. Both methods
 * read the cache state, ask the container service for a composite object and run the base's
 * guarded load. They then return the cached container, or throw ContainerObjectMissing when none
 * was set.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;

namespace VALNEVIK.Huxley.UI.Model.Context.Base
{
    public class UIContextBusinessContainer<TContainerType, TContainerService> : UIContextProcessContainer<TContainerType, TContainerService>, IUIContainerBusinessContext<TContainerType>
        where TContainerType : class, Huxley.API.Core.IObjectContainer
        where TContainerService : class, IObjectContainerBusinessService<TContainerType>
    {
        public UIContextBusinessContainer(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public UIContextBusinessContainer(IUIContext context) : base(context)
        {
        }


        /// <summary>
        /// InvokeContainerGet returns early while a container is already cached. The id is then
        /// ignored and the earlier container returned until ResetContainer clears it.
        /// </summary>
        public TContainerType GetContainerObject(int id)
        {
            var objectSetVersions = GetCacheState();

            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(objectSetVersions, id));

            var containerObject = GetContainerObject();

            if (containerObject != null)
            {
                return containerObject;
            }

            // Reached when the service returned null, because a null composite leaves the cache
            // empty.
            throw new HuxleyUIException(UIExceptionCode.ContainerObjectMissing);
        }

        /// <summary>
        /// The same early-return rule applies, so a new container is only fetched when none is
        /// cached.
        /// </summary>
        public TContainerType GetNewContainerObject()
        {
            var objectSetVersions = GetCacheState();

            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(objectSetVersions));

            var containerObject = GetContainerObject();

            if (containerObject != null)
            {
                return containerObject;
            }

            throw new HuxleyUIException(UIExceptionCode.ContainerObjectMissing);
        }
    }
}
