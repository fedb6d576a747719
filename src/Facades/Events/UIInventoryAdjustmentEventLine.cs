/*
 * Wraps one inventory adjustment line's business object for the UI, keeping quantity, unit amount
 * and total amount consistent as any one of them is edited. It resolves account, job, location and
 * item lookups lazily from the stored IDs. The amount, quantity and lookup setters mark the parent
 * adjustment event dirty, so InjectParentUIEvent must be called before those setters run. Choosing
 * an item through ItemLookup or InjectUIItemLookup prices the line from the item's on-hand
 * quantity and current value, unless the parent event is a reversal. Where a division gives a
 * negative unit amount, the sign is moved onto the unit count.
 */
#region Using Directives

using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Exceptions;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.Entities.Providers;
using VALNEVIK.Huxley.UI.API.Attributes;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.UIContracts;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using MessageCategory = VALNEVIK.Huxley.UI.Resources.Strings.MessageCategory;
using VALNEVIK.Huxley.API.Entities.Services;
using VALNEVIK.Huxley.UI.API.Interfaces;
using VALNEVIK.Huxley.UI.Logging;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

#endregion Using Directives

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UIInventoryAdjustmentEventLine : UIEntity<IInventoryAdjustmentEventLine>
	{
		#region Member Variables
		/// <summary>
		/// Re-entry guard for FilledItem: while it is set, a nested call returns at once without
		/// repricing.
		/// </summary>
		bool _setUIItemLookup = false;
		private UIAccountLookup _account;
		private UIJobLookup _job;
		private UILocationLookup _location;
		private UIItemLookup _itemLookup;
		/// <summary>
		/// Rounding precision passed to RoundingUtility.Round for TotalAmount; unit amounts use the
		/// finer _unitAmountPrecision.
		/// </summary>
		private const int _totalAmountPrecision = 2;
		private const int _unitAmountPrecision = 6;
		/// <summary>
		/// Set only through InjectParentUIEvent; most setters and InjectUIItemLookup dereference it
		/// without a null check, so it must be set before the line is edited.
		/// </summary>
		private UIInventoryAdjustmentEvent _parentEvent;
		#endregion Member Variables

		#region Constructors
		public UIInventoryAdjustmentEventLine()
		{
		}
		public UIInventoryAdjustmentEventLine(IInventoryAdjustmentEventLine invAdjLine)
			: base(invAdjLine)
		{
		}
		#endregion Constructors


		[BusinessEntityPropertyMapping("AccountId")]
		public UIAccountLookup Account
		{
			get
			{
				if (_account == null)
				{
					// Only positive IDs build a lookup; the result is cached in _account, so later
					// reads reuse it until the setter replaces it.
					if (BusinessObject.AccountId.GetValueOrDefault(0) > 0)
						_account = BuildLookup<UIAccountLookup, IAccountLookup>(BusinessObject.AccountId.Value);
				}
				return _account;
			}
			set
			{
				_parentEvent.IsDirty = true;
				if (value == null)
				{
					_account = null;
					BusinessObject.AccountId = null;
				}
				else
				{
					_account = value;
					BusinessObject.AccountId = _account.Id;
				}
			}
		}

		public string AccountName
		{
			get
			{
				// Reads the cached _account field, not the Account property, so it is empty until
				// Account has been read or set at least once.
				return _account != null ? _account.AccountName : string.Empty;
			}
		}

		[BusinessEntityPropertyMapping("TotalAmount")]
		public decimal Amount
		{
			get
			{
				return BusinessObject.TotalAmount;
			}
			set
			{
				_parentEvent.IsDirty = true;
				BusinessObject.TotalAmount = value;

				// With a zero count no unit amount is derived, and only the total changes.
				if (BusinessObject.UnitCount != 0)
				{
					// Example: total -10 and count 2 give unit -5, which becomes unit 5 with count
					// -2; total 10 and count -2 also give unit -5, which becomes unit 5 with total
					// -10. Either way the unit amount ends positive and the count and total share
					// a sign.
					BusinessObject.UnitAmount = RoundingUtility.Round(BusinessObject.TotalAmount/BusinessObject.UnitCount, _unitAmountPrecision);
					if (BusinessObject.UnitAmount < 0)
					{
						BusinessObject.UnitAmount *= -1;
						if (BusinessObject.UnitCount < 0)
						{
							BusinessObject.TotalAmount *= -1;
							// Returning here skips the count flip below, because the count is
							// already negative.
							return;
						}
						BusinessObject.UnitCount *= -1;
					}
				}
			}
		}

		[BusinessEntityPropertyMapping("UnitCount")]
		public decimal UnitCount
		{
			get
			{
				return BusinessObject.UnitCount;
			}
			set
			{
				_parentEvent.IsDirty = true;
				BusinessObject.UnitCount = value;
				// The total follows the stored unit amount; for example, unit 2.5 and count 4 give
				// a total of 10.
				BusinessObject.TotalAmount = RoundingUtility.Round(BusinessObject.UnitAmount*BusinessObject.UnitCount,
				                                                   _totalAmountPrecision);
			}
		}



		[BusinessEntityPropertyMapping("UnitAmount")]
		public decimal UnitAmount
		{
			get
			{
				return BusinessObject.UnitAmount;
			}
			set
			{
				_parentEvent.IsDirty = true;
				BusinessObject.UnitAmount = RoundingUtility.Round(value, _unitAmountPrecision);
				// With a zero count the existing total is kept rather than set to zero.
				if (UnitCount != 0)
				{
					BusinessObject.TotalAmount = RoundingUtility.Round(BusinessObject.UnitAmount*BusinessObject.UnitCount,
						_totalAmountPrecision);
				}
			}
		}

		[BusinessEntityPropertyMapping("Description")]
		public string Description
		{
			get
			{
				return BusinessObject.Description;
			}
			set
			{
				// Unlike the amount and lookup setters, this one does not mark the parent event
				// dirty.
				BusinessObject.Description = value;
			}
		}

		[BusinessEntityPropertyMapping("JobId")]
		public UIJobLookup Job
		{
			get
			{
				if (_job == null)
				{
					if (BusinessObject.JobId.GetValueOrDefault(0) > 0)
						_job = BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobId.Value);
				}
				return _job;
			}
			set
			{
				_parentEvent.IsDirty = true;
				if (value == null)
				{
					_job = null;
					BusinessObject.JobId = null;
				}
				else
				{
					_job = value;
					BusinessObject.JobId = _job.Id;
				}
			}
		}

		[BusinessEntityPropertyMapping("LocationId")]
		public UILocationLookup Location
		{
			get
			{
				if (_location == null)
				{
					if (BusinessObject.LocationId.GetValueOrDefault(0) > 0)
						_location = BuildLookup<UILocationLookup, ILocationLookup>(BusinessObject.LocationId.Value);
				}
				return _location;
			}
			set
			{
				_parentEvent.IsDirty = true;
				if (value == null)
				{
					_location = null;
					BusinessObject.LocationId = null;
				}
				else
				{
					_location = value;
					BusinessObject.LocationId = _location.Id;
				}
			}

		}

		[BusinessEntityPropertyMapping("ItemId")]
		public int ItemId
		{
			// Returns 0 when no item is set.
			get { return BusinessObject.ItemId.GetValueOrDefault(); }
			set
			{
				// Writes only the ID; the cached _itemLookup and the parent's dirty flag are left
				// as they are.
				if (!BusinessObject.ItemId.HasValue || value != BusinessObject.ItemId.Value)
				{
					BusinessObject.ItemId = value;
				}
			}
		}

		[BusinessEntityPropertyMapping("ItemId")]
		public UIItemLookup ItemLookup
		{
			get
			{
				if (_itemLookup == null)
				{
					// Building the lookup here also runs FilledItem, so the first read can reprice
					// the line.
					if (BusinessObject.ItemId.GetValueOrDefault(0) > 0)
					{
						_itemLookup = BuildLookup<UIItemLookup, IItemLookup>(BusinessObject.ItemId.Value);
						FilledItem(_itemLookup);
					}
				}
				return _itemLookup;
			}
			set
			{
				_parentEvent.IsDirty = true;
				if (value == null)
				{
					_itemLookup = null;
					BusinessObject.ItemId = null;
				}
				else
				{
					// Computed before ItemId is overwritten, so selecting the same item again
					// keeps the current amounts and skips repricing.
					bool itemChange = !BusinessObject.ItemId.HasValue || value.Id != BusinessObject.ItemId.Value;
					_itemLookup = value;
					BusinessObject.ItemId = _itemLookup.Id;
					if (itemChange) FilledItem(_itemLookup);
				}

			}
		}

		public void InjectParentUIEvent(UIInventoryAdjustmentEvent eventObject)
		{
			_parentEvent = eventObject;
		}

		public void InjectUIItemLookup(UIItemLookup itemLookup, decimal onHandQuantity, decimal currentValue)
		{
			// The caller supplies the on-hand quantity and current value, so no inventory service
			// call is made here, unlike in FilledItem.
			_itemLookup = itemLookup;

			if (!_parentEvent.IsReverse)
			{
				if (onHandQuantity > 0)
				{
					// For a new event the unit amount is the item's average value; for example, a
					// value of 100 over 4 on hand gives 25. For an existing event it is derived
					// again from the saved amount and count, with any negative sign moved onto the
					// count.
					if (_parentEvent.IsNew)
					{
						BusinessObject.UnitAmount = RoundingUtility.Round(currentValue / onHandQuantity, _unitAmountPrecision);
					}
					else if (UnitCount != 0)
					{
						BusinessObject.UnitAmount = RoundingUtility.Round(Amount / UnitCount, _unitAmountPrecision);
						if (BusinessObject.UnitAmount < 0)
						{
							BusinessObject.UnitAmount *= -1;
							BusinessObject.UnitCount *= -1;
						}
					}
				}
				// The total is recomputed from unit amount and count. A line with no count but a
				// non-zero amount on an existing, set-up event has its unit amount cleared through
				// the property, which marks the parent dirty and leaves the total as it is.
				if (UnitCount != 0)
				{
					BusinessObject.TotalAmount = RoundingUtility.Round(UnitAmount * UnitCount,
						_totalAmountPrecision);
				}
				else if (Amount != 0 && !_parentEvent.IsNew && _parentEvent.IsSetup)
				{
					UnitAmount = 0;
				}
			}
		}
		
		#region Helper Methods

		void FilledItem(UIItemLookup itemLookup)
		{
			// The flag is set at the start and cleared on both exits, so nested calls during
			// repricing do nothing.
			if (_setUIItemLookup)
			{
				return;
			}
			_setUIItemLookup = true;
			// Uses the UI entity attached to the lookup when there is one, and otherwise builds a
			// UIItem from the item service by ID.
			var item = itemLookup.GetUIEntityFromLookup() as UIItem;
			if (item == null)
			{
				item = BuildUIObject<IIntItemService, IItem, UIItem>(itemLookup.Id);
			}
			BusinessObject.ItemId = item.BusinessObject.Id;
			// Without a parent only the item ID is stored, and no pricing is done.
			if (_parentEvent == null)
			{
				_setUIItemLookup = false;
				return;
			}
			if (!_parentEvent.IsReverse)
			{

				if (item.OnHand > 0)
				{
					decimal quantity;
					// OnHand is turned into a decimal through its string form; if that parse
					// fails, the unit amount is set to 0.
					if (decimal.TryParse(item.OnHand.ToString(), out quantity))
					{
						// Unlike InjectUIItemLookup, events that are not yet set up are also
						// priced from the service's current value.
						if (_parentEvent.IsNew || !_parentEvent.IsSetup)
						{
							BusinessObject.UnitAmount = RoundingUtility.Round(_parentEvent.InventoryService.GetCurrentValue(item.Id) / quantity, _unitAmountPrecision);
						}
						else if (UnitCount != 0)
						{
							BusinessObject.UnitAmount = RoundingUtility.Round(Amount / UnitCount, _unitAmountPrecision);
							if (BusinessObject.UnitAmount < 0)
							{
								BusinessObject.UnitAmount *= -1;
								BusinessObject.UnitCount *= -1;
							}
						}
					}
					else
					{
						BusinessObject.UnitAmount = 0;
					}
				}
				// Uses the same total recomputation and zero-count handling as InjectUIItemLookup.
				if (UnitCount != 0)
				{
					BusinessObject.TotalAmount = RoundingUtility.Round(UnitAmount * UnitCount, _totalAmountPrecision);
				}
				else if (Amount != 0 && !_parentEvent.IsNew && _parentEvent.IsSetup)
				{
					UnitAmount = 0;
				}
			}
			_setUIItemLookup = false;
		}
		#endregion Helper Methods
	}
}
