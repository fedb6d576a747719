/*
 * Typed bound list of UIItem wrappers over IItem entities. Both constructors defer to
 * UIEntityList, and the second one wraps the given items.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Searching;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    public class UIItemList : UIEntityList<UIItem, IItem>
    {
        #region Constructors

        public UIItemList() : base() { }

        public UIItemList(IEnumerable<IItem> inventoryItemList) : base(inventoryItemList) { }

        #endregion
    }
}
