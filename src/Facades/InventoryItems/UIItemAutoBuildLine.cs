/*
 * Wraps one component line of an auto-build for the UI. The numeric fields pass straight through.
 * Item maps the stored component inventoried-item id to an item lookup and back. Reading Item goes
 * from the inventoried id to the inventoried lookup to the item lookup in the context's cache.
 * Writing it resolves the full UIItem and stores that item's inventoried-item id. The number and
 * name properties read through Item, and the parent auto-build is injected by the owning list.
 */
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIItemAutoBuildLine : UIEntity<VALNEVIK.Huxley.API.Entities.IItemAutoBuildLine>
	{
		private UIItemLookup _item;
		private UIItemAutoBuild _parentEvent;

		public UIItemAutoBuildLine()
		{ }

		public UIItemAutoBuildLine(VALNEVIK.Huxley.API.Entities.IItemAutoBuildLine autoBuildLine)
			: base(autoBuildLine)
		{
		}

		private IPresentationInventoryService InventoryService { get { return Context.CreateService<IPresentationInventoryService>(); } }
		private IIntItemService ItemService { get { return Context.CreateService<IIntItemService>(); } }

		public int BuiltItemId { get { return BusinessObject.BuiltItemId; } set { BusinessObject.BuiltItemId = value; } }
		public int ComponentInventoriedItemId { get { return BusinessObject.ComponentInventoriedItemId; } set { BusinessObject.ComponentInventoriedItemId = value; } }
		public double ComponentQuantity { get { return BusinessObject.ComponentQuantity; } set { BusinessObject.ComponentQuantity = value; } }

        /// <summary>
        /// pass it in presentation lookup
        /// </summary>
		[BusinessEntityPropertyMapping("ComponentInventoriedItemId")]
		public UIItemLookup Item
		{
			get
			{
				// A zero id or a miss in either cached lookup gives null. On success, a new
				// wrapper is built on every read and also kept in _item.
				if (BusinessObject.ComponentInventoriedItemId != 0 &&
					Context.TryGetLookupObject(ComponentInventoriedItemId, out IInventoriedItemLookup inventoriedLookup) &&
					Context.TryGetLookupObject(inventoriedLookup.ItemId, out IItemLookup itemLookup))
				{
                    _item = BuildUIObject<IItemLookup, UIItemLookup>(itemLookup);
					return _item;
				}

				return null;
			}
			set
			{
				_item = value;
				if (value != null)
				{
					// Converts the lookup into its full UIItem. The stored id changes only when
					// that item is an inventory item; otherwise the previous id stays.
					var itemEntity = value.GetUIEntityFromLookup() as UIItem;
					if (itemEntity.IsInventory)
						BusinessObject.ComponentInventoriedItemId = itemEntity.InventoriedItem.Id;
				}
				else
				{
					// Clearing the item resets both the component id and the quantity to zero, so
					// a cleared line carries no component amount.
					if (BusinessObject.ComponentInventoriedItemId != 0)
					{
						BusinessObject.ComponentInventoriedItemId = 0;
					}
					ComponentQuantity = 0;
				}
			}
		}

		public string UIComponentInventoriedItemNumber
		{
			get
			{
				// Item is evaluated twice here, and each evaluation repeats the cache lookups. An
				// empty string is returned when the component cannot be resolved.
				if (Item != null)
				{
					return Item.ItemNumber;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		public string UIComponentInventoriedItemName
		{
			get
			{
				if (Item != null)
				{
					return Item.ItemName;
				}
				else
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Called by UIItemAutoBuildLineList both when a line is inserted and when the list
		/// receives its parent.
		/// </summary>
		public void InjectParentUIEvent(UIItemAutoBuild eventObject)
		{
			_parentEvent = eventObject;
		}
	}
}
