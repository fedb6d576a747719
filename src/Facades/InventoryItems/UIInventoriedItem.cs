/*
 * Wraps an inventoried-item business object for UI binding. The reorder fields pass straight
 * through to the business object. The default sell and receive locations and the auto-build are
 * exposed as UI wrappers that are built on first read and then cached. Each location setter writes
 * both the cached wrapper and the stored id, so reading the property afterwards returns the
 * wrapper that was set without rebuilding it.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIInventoriedItem : UIEntity<IInventoriedItem>
	{
		/// <summary>
		/// Cached wrapper for DefaultSellLocationId. Once it holds a value, the getter returns it
		/// without comparing it to the id, so it reflects only changes made through
		/// DefaultSellLocation.
		/// </summary>
		private UILocation _uiSellLocation;
		private UILocation _uiReceiveLocation;
		public UIInventoriedItem(IInventoriedItem inventoriedItem)
			: base(inventoriedItem)
		{
		}

		public double? MinimumLevelForReinventoryAlert
		{
			get { return BusinessObject.MinimumLevelForReinventoryAlert; }
			set { BusinessObject.MinimumLevelForReinventoryAlert = value; }
		}

		public double? DefaultReorderQuantity
		{
			get { return BusinessObject.DefaultReorderQuantity; }
			set { BusinessObject.DefaultReorderQuantity = value; }
		}

		[BusinessEntityPropertyMapping("DefaultSellLocationId")]
		public UILocation DefaultSellLocation
		{
			get
			{
				// A build happens only when an id exists and nothing is cached yet. If the id is
				// null, whatever is cached is returned, which is null unless the setter stored a
				// wrapper.
				if (BusinessObject.DefaultSellLocationId.HasValue && _uiSellLocation == null)
				{
					_uiSellLocation = this.BuildUIObject<ILocationService, ILocation, UILocation>(BusinessObject.DefaultSellLocationId);
				}

				return _uiSellLocation;
			}
			set
			{
				//must use _uiSellLocation instead of BusinessObject.DefaultSellLocation => must update both.
				_uiSellLocation = value;

				// Clearing the location sets the id to null, so later reads return null instead of
				// building a wrapper.
				if (value != null)
				{
					BusinessObject.DefaultSellLocationId = value.Id;
				}
				else
				{
					BusinessObject.DefaultSellLocationId = null;
				}
			}
		}

		[BusinessEntityPropertyMapping("DefaultReceiveLocationId")]
		public UILocation DefaultReceiveLocation
		{
			get
			{
				// This uses the same rule as the sell location: build from the id only when it has
				// a value and no wrapper is cached.
				if (BusinessObject.DefaultReceiveLocationId.HasValue && _uiReceiveLocation == null)
				{
					_uiReceiveLocation = this.BuildUIObject<ILocationService, ILocation, UILocation>(BusinessObject.DefaultReceiveLocationId);
				}

				return _uiReceiveLocation;
			}
			set
			{
				//must use _uiReceiveLocation instead of BusinessObject.DefaultReceiveLocation => must update both.
				_uiReceiveLocation = value;

				if (value != null)
				{
					BusinessObject.DefaultReceiveLocationId = value.Id;
				}
				else
				{
					BusinessObject.DefaultReceiveLocationId = null;
				}
			}
		}

		public int ItemId
		{
			get
			{
				return BusinessObject.ItemId;
			}
		}

		UIItemAutoBuild _uiItemAutoBuild;
		public UIItemAutoBuild ItemAutoBuild
		{
			get
			{
				if (_uiItemAutoBuild == null)
				{
					// The wrapper is built once. The setter replaces both the business object and
					// this cached wrapper.
					_uiItemAutoBuild = this.BuildUIObject<IItemAutoBuild, UIItemAutoBuild>(BusinessObject.ItemAutoBuild);
				}
				return _uiItemAutoBuild;
			}
			set
			{
				_uiItemAutoBuild = value;
				// Writes the wrapped business object back, or null, so the entity's auto-build
				// always matches the cached wrapper.
				BusinessObject.ItemAutoBuild = value != null ? value.BusinessObject : null;
			}
		}
	}
}
