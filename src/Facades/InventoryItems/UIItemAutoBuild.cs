/*
 * Wraps an auto-build business object for the UI. It exposes the built quantity, the component
 * lines as a list built on first read, and a display label for the built item. The line list is
 * created once from BusinessObject.ItemAutoBuildLine, given this object as its parent and
 * subscribed to ListChanged. The label is resolved through the item service from the
 * inventoried-item id and falls back to text stored by the setter.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Library.API.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Validation.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIItemAutoBuild : UIEntity<IItemAutoBuild>
	{
		private UIItemAutoBuildLineList _lines;
		private string _itemNumberAndName;

		public UIItemAutoBuild()
		{
		}

		public UIItemAutoBuild(IItemAutoBuild autoBuild)
			: base(autoBuild)
		{
		}

		private IIntItemService ItemService
		{
			// A new service is requested on every access, and the as-cast yields null if the
			// service does not implement IIntItemService.
			get { return Context.CreateService<IItemService>() as IIntItemService; }
		}

		public int BuiltInventoriedItemId { get { return BusinessObject.BuiltInventoriedItemId; } }

		public double QuantityBuilt
		{
			get { return BusinessObject.QuantityBuilt; }
			set
			{
				BusinessObject.QuantityBuilt = value;
			}
		}

		public UIItemAutoBuildLineList ItemAutoBuildLine
		{
			get
			{
				// When the business object has no lines, null is returned and the next read tries
				// again.
				if (_lines == null && BusinessObject.ItemAutoBuildLine != null)
				{
					_lines = this.BuildUIObject<IItemAutoBuildLine, UIItemAutoBuildLineList>(BusinessObject.ItemAutoBuildLine);
					// Hands this object to lines already in the list; lines added later receive it
					// through the list's InsertItem override.
					_lines.InjectParentUIEvent(this);
					_lines.ListChanged += _lines_ListChanged;
				}
				return _lines;
			}
		}

		private void _lines_ListChanged(object sender, ListChangedEventArgs e)
		{
			if (e.ListChangedType == ListChangedType.ItemAdded)
			{
				var item = _lines[e.NewIndex];
			}
		}

		public string ItemNumberAndName
		{
			get
			{
				// The lookup runs only while no text has been set and the id is non-zero. Its
				// result is not stored, so each read queries the service again. For example,
				// ItemNumber "A1" and ItemName "Bolt" give "A1  Bolt", joined by two spaces.
				if (string.IsNullOrEmpty(_itemNumberAndName) && BusinessObject.BuiltInventoriedItemId != 0)
				{
					var inventoriedItem = ItemService.GetItemByInventoriedId(BusinessObject.BuiltInventoriedItemId);
					if (inventoriedItem != null)
					{
						IItem item = ItemService.GetItemById(inventoriedItem.ItemId);
						if (item != null)
						{
							return item.ItemNumber + "  " + item.ItemName;
						}
					}
				}
				// Reached when text was set, when the id is zero, or when either service lookup
				// returns null.
				return _itemNumberAndName;
			}
			set
			{
				_itemNumberAndName = value;
			}
		}

	}
}
