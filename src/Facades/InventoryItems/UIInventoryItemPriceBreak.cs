/*
 * Wraps inventory price breaks and collects them in a bound entity list. Each break holds a
 * quantity and six decimal levels, A to F, passed straight through to its business object.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    public class UIInventoryItemPriceBreak : UIEntity<IInventoryItemPriceBreak>
    {
        #region Constructors
        public UIInventoryItemPriceBreak() : base() { }

        public UIInventoryItemPriceBreak(IInventoryItemPriceBreak inventoryItemPriceBreak) : base(inventoryItemPriceBreak)
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Quantity is a double while the six levels are decimals, matching the business object's
        /// types.
        /// </summary>
        public double Quantity { get { return BusinessObject.Quantity; } set { BusinessObject.Quantity = value; } }

        public decimal LevelA { get { return BusinessObject.LevelA; } set { BusinessObject.LevelA = value; } }
        public decimal LevelB { get { return BusinessObject.LevelB; } set { BusinessObject.LevelB = value; } }
        public decimal LevelC { get { return BusinessObject.LevelC; } set { BusinessObject.LevelC = value; } }
        public decimal LevelD { get { return BusinessObject.LevelD; } set { BusinessObject.LevelD = value; } }
        public decimal LevelE { get { return BusinessObject.LevelE; } set { BusinessObject.LevelE = value; } }
        public decimal LevelF { get { return BusinessObject.LevelF; } set { BusinessObject.LevelF = value; } }
        #endregion
    }

    public class UIInventoryItemPriceBreakList : UIEntityList<UIInventoryItemPriceBreak, IInventoryItemPriceBreak>
    {
        #region Constructors
        public UIInventoryItemPriceBreakList() : base() { }

        /// <summary>
        /// Calls the parameterless base constructor and adds items one at a time rather than
        /// passing the sequence on. A null sequence leaves the list empty.
        /// </summary>
        public UIInventoryItemPriceBreakList(IEnumerable<IInventoryItemPriceBreak> inventoryItemPriceBreakList):base()
        {
            if (inventoryItemPriceBreakList != null)
            {
                foreach (IInventoryItemPriceBreak priceBreak in inventoryItemPriceBreakList)
                {
                    UIInventoryItemPriceBreak uiInventoryItemPriceBreak = new UIInventoryItemPriceBreak(priceBreak);
                    // Each wrapper receives this list's Context before it is added, so both share
                    // the same context.
                    uiInventoryItemPriceBreak.SetContext(Context);
                    this.Add(uiInventoryItemPriceBreak);
                }
            }
        }

        protected override void OnAddingNew(AddingNewEventArgs e)
        {
            base.OnAddingNew(e);

            var ctx = this.Context;
        }
        
        #endregion      

    }
}
