using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    /// <summary>
    /// One price-break row: a quantity threshold with six price levels.
    /// </summary>
    public class UIInventoryItemPriceBreak : UIEntity<IInventoryItemPriceBreak>
    {
        #region Constructors
        public UIInventoryItemPriceBreak() : base() { }

        /// <summary>
        /// The passed business object is not handed to the base, so this wrapper starts with no
        /// wrapped object and default property values.
        /// </summary>
        public UIInventoryItemPriceBreak(IInventoryItemPriceBreak inventoryItemPriceBreak) : base()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// These values live only on this wrapper and are not read from or written to the business
        /// object.
        /// </summary>
        public double Quantity { get; set; }

        public decimal LevelA { get; set; }
        public decimal LevelB { get; set; }
        public decimal LevelC { get; set; }
        public decimal LevelD { get; set; }
        public decimal LevelE { get; set; }
        public decimal LevelF { get; set; }
        #endregion
    }

    public class UIInventoryItemPriceBreakList : UIEntityList<UIInventoryItemPriceBreak, IInventoryItemPriceBreak>
    {
        #region Constructors
        public UIInventoryItemPriceBreakList() : base() { }

        public UIInventoryItemPriceBreakList(IEnumerable<IInventoryItemPriceBreak> inventoryItemPriceBreakList):base(inventoryItemPriceBreakList)
        {
            // A null source yields an empty list instead of throwing.
            if (inventoryItemPriceBreakList != null)
            {
                foreach (IInventoryItemPriceBreak priceBreak in inventoryItemPriceBreakList)
                {
                    UIInventoryItemPriceBreak uiInventoryItemPriceBreak = new UIInventoryItemPriceBreak(priceBreak);
                    // Each row gets the list's context so it can create services and rules like
                    // the list itself.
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
