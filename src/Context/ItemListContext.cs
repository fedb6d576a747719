/*
 * Loads an item list container through the generic UI container base. It adds a filtered fetch by
 * item type, description, primary supplier and supplier item number.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ItemListContext : UIContextContainer<IItemListContainer, IItemListContainerService>
    {
        public ItemListContext(IUICompanyFile cf) : base(cf)
        {
            
        }

        public IItemListContainer GetItemListContainer(ItemType itemType, string itemDescription, string primarySupplier, string supplierItemNo)
        {
            // The service is asked only when no container is loaded yet. Once one is loaded, later
            // calls return it as is, and their filter arguments are never sent.
            if (!HasLoadedContainer())
            {
                InvokeContainerGet(() => ContainerService.GetItemListContainer(itemType, itemDescription, primarySupplier, supplierItemNo));
            }
            return GetContainerObject();
        }
    }
}
