/*
 * Typed UI list of UICustomListValue wrappers over custom list value entities; it is created empty
 * or from a sequence handed to the UIEntityList base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    public class UICustomListValueList : UIEntityList<UICustomListValue, ICustomListValue>
    {
        public UICustomListValueList() { }
        public UICustomListValueList(IEnumerable<ICustomListValue> customListList) : base(customListList) { }
    }
}
