/*
 * Wraps an ITag so its label can be edited with change tracking, and provides the matching list
 * type.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Metadata;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Identifiers
{
    public class UITag : UIEntity<ITag>
    {
        public UITag(ITag tag) : base(tag) {}

        public string Label
        {
            get { return BusinessObject.Label; }
            set
            {
                // Assigning an equal label returns early, so IsDirty is set only by a real change
                // and never cleared here.
                if(BusinessObject.Label == value)
                    return;
                BusinessObject.Label = value;
                IsDirty = true;
            }
        }
    }

    public class UITagList : UIEntityList<UITag, ITag>
    {
        public UITagList() : base() { }
        public UITagList(IEnumerable<ITag> list) : base(list) { }
    }
}
