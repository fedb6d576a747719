/*
 * Bound list of move-event lines that keeps each line pointed at the owning event and creates new
 * lines through the move-event service.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIInventoryMoveEventLineList : UIEntityList<UIInventoryMoveEventLine, IInventoryMoveEventLine>
    {
        private UIInventoryMoveEvent _parent;

        #region Constructors
        public UIInventoryMoveEventLineList() : base() { }

        public UIInventoryMoveEventLineList(IList<IInventoryMoveEventLine> inventoryMoveEventLines)
            : base(inventoryMoveEventLines) {        
        }

        public UIInventoryMoveEventLineList(IEnumerable<IInventoryMoveEventLine> inventoryMoveEventLines) : base(inventoryMoveEventLines) { }

        #endregion

        protected override void InsertItem(int index, UIInventoryMoveEventLine item)
        {
             base.InsertItem(index, item);
             // The parent is set after the base insert. Items inserted before InjectParentUIEvent
             // get null until that call reaches them.
             item.InjectParentUIEvent(_parent);
        }
        protected override IInventoryMoveEventLine GetNewBusinessObject()
        {
            // Supplies a fresh line business object from the move-event service's GetNewLine.
            return Context.CreateService<IInventoryMoveEventService>(false).GetNewLine();
        }

        internal void InjectParentUIEvent(UIInventoryMoveEvent parent)
        {
            // Stores the parent for later inserts, then updates every line already present.
            _parent = parent;
            this.ForEach(x => x.InjectParentUIEvent(parent));
        }
    }
}
