/*
 * Wraps a back-order summary. Item, location and quantity are read straight through from it. The
 * chosen action can be set through Action, through the integer UIAction, or through the three
 * boolean flags. Every one of these goes through the Action setter, which accepts only an action
 * the summary allows.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Framework.ModelProperties;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UIBackOrderList : UIObject<IBackOrderListSummary>
    {
        public UIBackOrderList()
        {
        }

        public UIBackOrderList(IBackOrderListSummary item)
            : base(item)
        {
        }

        public int ItemId
        {
            get { return BusinessObject.ItemId; }
        }

        public string ItemNumber
        {
            get { return BusinessObject.ItemNumber; }
        }

        public string ItemName
        {
            get { return BusinessObject.ItemName; }
        }

        public int LocationId
        {
            get { return BusinessObject.LocationId; }
        }

        public string LocationIdentifier
        {
            get { return BusinessObject.LocationIdentifier; }
        }

        public decimal Quantity
        {
            get { return BusinessObject.Quantity; }
        }

        public BackOrderListAction Action
        {
            get { return BusinessObject.Action; }
            set
            {
                // && binds tighter than ||, so each pair is tested on its own. A disallowed
                // choice, such as Buy when CanBuy is false, leaves Action unchanged without error.
                if (BusinessObject.CanBuild && value == BackOrderListAction.Build ||
                    BusinessObject.CanBuy && value == BackOrderListAction.Buy ||
                    BusinessObject.CanBackOrder && value == BackOrderListAction.BackOrder)
                {
                    BusinessObject.Action = value;
                }
            }
        }

        public int UIAction
        {
            get { return (int)BusinessObject.Action; }
            // An integer that matches no permitted action is cast but then ignored by the Action
            // setter.
            set { Action = (BackOrderListAction)value; }
        }

        public bool BuildThis
        {
            get { return Action == BackOrderListAction.Build; }
            // Only true selects Build; a radio group's false for an unpicked option changes nothing.
            set { if (value) Action = BackOrderListAction.Build; }
        }

        public bool BuyThis
        {
            get { return Action == BackOrderListAction.Buy; }
            // Same rule as BuildThis: only true selects the action.
            set { if (value) Action = BackOrderListAction.Buy; }
        }
        
        public bool BackOrderThis
        {
            get { return Action == BackOrderListAction.BackOrder; }
            set { if (value) Action = BackOrderListAction.BackOrder; }
        }
    }
}
