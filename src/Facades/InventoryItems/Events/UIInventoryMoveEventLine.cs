/*
 * Move-event line that adds two things to the shared non-financial line behavior: a move-line
 * typed business object and a reference to its parent event. The owning line list sets the parent
 * on each insert and when the list gets its own parent.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Entities;

using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Memorization;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIInventoryMoveEventLine : UINonFinancialInventoryEventLine, IUIEntity<IInventoryMoveEventLine>
    {
        private UIInventoryMoveEvent _parentEvent;

        #region Constructors
        public UIInventoryMoveEventLine() : base() { }

        public UIInventoryMoveEventLine(IInventoryMoveEventLine inventoryLine) : base(inventoryLine) { }


        #endregion

        public new IInventoryMoveEventLine BusinessObject
        {
            get
            {
                // The as cast yields null if the wrapped object is not a move-event line.
                return base.BusinessObject as IInventoryMoveEventLine;
            }
        }

        public void InjectBusinessObject(IInventoryMoveEventLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public void InjectParentUIEvent(UIInventoryMoveEvent eventObject)
        {
            // Overwritten each time the owning list inserts this line or receives its parent.
            _parentEvent = eventObject;
        }
    }
}
