/*
 * Context for items. It loads a new item container for a product code and decides how the
 * container's state is fingerprinted on load and on save. The load fingerprint is always a hash of
 * the whole container. On save, a fixed marker string replaces the hash when the item is new or
 * when item registers exist. Lookups that yield no container fail with UIExceptionContainerNull.
 */
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Const;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ItemContext : UIContextBusinessContainer<IItemContainer, IItemContainerService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemContext"/> class.
        /// </summary>
        /// <param name="companyFile">The company file.</param>
        public ItemContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IItemContainer GetEmptyContainer()
        {
            return new ItemContainer();
        }

        /// <summary>
        /// Gets the new container object by product code.
        /// </summary>
        /// <param name="productCode">The product code.</param>
        /// <returns></returns>
        public IItemContainer GetNewContainerObject(ProductCode productCode)
        {
            // GetCacheState runs inside the lambda, so it is read when the service call executes.
            // The product code is passed through unchanged.
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainerByProductCode(GetCacheState(), productCode));
            if (GetContainerObject() != null)
                return GetContainerObject();
            throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
        }

        /// <summary>
        /// Container based state
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override string GetContainerStateOnLoad(IItemContainer container)
        {
            // Hashes the container as loaded, with no special cases, unlike the save-side
            // counterpart below.
            return ObjectStateHashProvider.CalculateHash(container);
        }

        /// <summary>
        /// Container based state
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected override string GetContainerStateOnSave(IItemContainer container)
        {
            // The checks run in order, so a new item that also has registers yields the IsNew
            // marker. The null-conditional operators let a null container, or one with a null
            // Item, fall through to the hash.
            if (container?.Item != null && container.Item.IsNew)
                return "IItemContainer.Item.IsNew";
            // Any() requires at least one register, so an empty but non-null collection falls
            // through to the full hash.
            if (container?.ItemRegisters != null && container.ItemRegisters.Any())
                return "IItemContainer.ItemRegisters";
            return ObjectStateHashProvider.CalculateHash(container);
        }
    }
}
