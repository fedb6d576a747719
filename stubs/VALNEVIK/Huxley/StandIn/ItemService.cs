// Business-layer stand-in.
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The items of the company file and the new records an item is made of.
    /// </summary>
    public class ItemService : StandInService, IItemService, IIntItemService, IItemServiceLocal
    {
        public ItemService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IItem GetItemById(int id)
        {
            return Data.Get<IItem>(SetType.ItemItem, id);
        }

        public IItem GetNewItem()
        {
            return Record.Create<IItem>();
        }

        public IItemAutoBuildLine GetNewItemAutoBuildLine()
        {
            return Record.Create<IItemAutoBuildLine>();
        }

        /// <summary>
        /// New inventoried details, with an empty list of the components the item is built from.
        /// </summary>
        public IInventoriedItem GetInventoriedItem()
        {
            var inventoried = Record.Create<IInventoriedItem>();
            inventoried.ItemAutoBuild = Record.Create<IItemAutoBuild>();
            return inventoried;
        }

        public IPurchasedItem GetPurchasedItem()
        {
            return Record.Create<IPurchasedItem>();
        }

        public ISoldItem GetSoldItem()
        {
            return Record.Create<ISoldItem>();
        }

        public IInventoriedItem GetItemByInventoriedId(int inventoriedItemId)
        {
            return Data.List<IItem>(SetType.ItemItem)
                .Select(i => i.InventoriedItem)
                .FirstOrDefault(i => i != null && i.Id == inventoriedItemId);
        }

        /// <summary>
        /// The stand-in keeps no item pictures, so an item has none.
        /// </summary>
        public IItemImage GetItemImage(int itemId)
        {
            return null;
        }

        public IItemImage GetNewItemImage(int itemId)
        {
            return Record.Create<IItemImage>();
        }

        public IItemCustomFieldValue GetNewItemCustomFieldValue()
        {
            return Record.Create<IItemCustomFieldValue>();
        }

        public ISoldItemPriceMatrixLine GetNewSoldItemPriceMatrixLineForSoldItem()
        {
            return Record.Create<ISoldItemPriceMatrixLine>();
        }

        public IItemHistoryLine GetNewItemHistoryLine()
        {
            return Record.Create<IItemHistoryLine>();
        }
    }
}
