/*
 * Holds an auto-build's component lines for the UI. It keeps each line pointed at the list's
 * parent auto-build and creates the business object for each new row through the item service.
 */
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIItemAutoBuildLineList : UIEntityList<UIItemAutoBuildLine, VALNEVIK.Huxley.API.Entities.IItemAutoBuildLine>
	{
		private UIItemAutoBuild _parent;

		public UIItemAutoBuildLineList()
		{ }

		public UIItemAutoBuildLineList(IList<VALNEVIK.Huxley.API.Entities.IItemAutoBuildLine> autoBuildLine)
			: base(autoBuildLine)
		{
		}

		protected override void InsertItem(int index, UIItemAutoBuildLine item)
		{
			base.InsertItem(index, item);
			// Runs after the base insert so a newly added line gets the current parent; lines
			// inserted before InjectParentUIEvent is called receive null.
			item.InjectParentUIEvent(_parent);
		}

		protected override VALNEVIK.Huxley.API.Entities.IItemAutoBuildLine GetNewBusinessObject()
		{
			var service = Context.CreateService<IItemService>(false);
			return service.GetNewItemAutoBuildLine();
		}

		internal void InjectParentUIEvent(UIItemAutoBuild parent)
		{
			_parent = parent;
			// Pushes the parent to lines already present; later inserts are covered by InsertItem.
			this.ForEach(x => x.InjectParentUIEvent(parent));
		}
	}
}
