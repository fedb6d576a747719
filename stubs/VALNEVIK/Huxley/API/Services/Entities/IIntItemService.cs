// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Entities
{
    public interface IIntItemService : IBusinessObjectService<IItem>
    {
        IInventoriedItem GetInventoriedItem();
        IInventoriedItem GetItemByInventoriedId(int inventoriedItemId);
        IItemImage GetItemImage(int itemId);
        IItemCustomFieldValue GetNewItemCustomFieldValue();
        IItemHistoryLine GetNewItemHistoryLine();
        IItemImage GetNewItemImage(int itemId);
        IPurchasedItem GetPurchasedItem();
        ISoldItem GetSoldItem();
    }
}
