/*
 * Typed UI list of UICustomList wrappers over custom list entities; it is created empty or from a
 * sequence handed to the UIEntityList base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    public class UICustomListList : UIEntityList<UICustomList, ICustomList>
    {
        public UICustomListList() { }
        public UICustomListList(IEnumerable<ICustomList> customListList) : base(customListList) { }
    }
}
