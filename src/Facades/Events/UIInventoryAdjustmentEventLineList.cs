/*
 * Holds the UI wrappers for an inventory adjustment event's lines and keeps each line linked to
 * its parent event. InjectParentUIEvent stores the parent and hands it to every line already in
 * the list, and each line inserted or created afterwards gets it too. New business lines come from
 * the inventory adjustment event service.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Exceptions;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities.Services;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.PriceLevel;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Framework;
using VALNEVIK.Huxley.UI.Framework.UIContracts;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.API.Core.Exceptions;
using VALNEVIK.Huxley.UI.Model.Contacts;
using VALNEVIK.Huxley.UI.Model.Facades.PriceLevel;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.Utilities.Extensions;
using VALNEVIK.Huxley.UI.Logging;
#endregion Using Directives

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UIInventoryAdjustmentEventLineList : UIEntityList<UIInventoryAdjustmentEventLine, 
		IInventoryAdjustmentEventLine>
	{
		UIInventoryAdjustmentEvent _parent;

		#region Constructors

		public UIInventoryAdjustmentEventLineList()
		{
		}

		public UIInventoryAdjustmentEventLineList(IList<IInventoryAdjustmentEventLine> list)
			: base(list)
		{
		}

		#endregion

		#region Override

		protected override void InsertItem(int index, UIInventoryAdjustmentEventLine item)
		{
			// The base insert runs first, then the line gets the stored parent; a line inserted
			// before InjectParentUIEvent receives null here and is updated when that method runs.
			base.InsertItem(index, item); 
			item.InjectParentUIEvent(_parent);

		}

		protected override IInventoryAdjustmentEventLine GetNewBusinessObject()
		{
			// A service is created on each call, and the line it returns is not added to any list
			// here.
			var service = Context.CreateService<IInventoryAdjustmentEventService>(false);
			var lines = service.GetNewLine();
			return lines;
		}
		#region Helper Methods
		internal void InjectParentUIEvent(UIInventoryAdjustmentEvent parent)
		{
			// Pass the parent to each line item
			this.ForEach(x => x.InjectParentUIEvent(parent));

			_parent = parent;
		}

		internal void SetDateOccurred(DateTime dateOccurred)
		{
		}
		public UIInventoryAdjustmentEventLine GetNewLineItem()
		{
			// The new line is linked to the parent but not inserted into this list; the caller
			// adds it if needed.
			var newLine = new UIInventoryAdjustmentEventLine(GetNewBusinessObject());
			newLine.InjectParentUIEvent(_parent);
			return newLine;
		}
		#endregion
		#endregion
	}

}
