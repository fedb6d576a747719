/*
 * Wraps a custom list value for the UI, exposing its text and resolving on demand the custom list
 * it belongs to. On first read, the parent is built from the entity's CustomListId through the
 * custom list service, unless a caller has already set it. Once set, that value is kept, even if
 * it is null. FieldName reads the parent's formatted name, or an empty string when there is no
 * parent.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.CustomLists
{
    public class UICustomListValue : UIEntity<ICustomListValue>
    {
        /// <summary>
        /// Set by the ParentCustomList setter so the getter no longer replaces an injected value
        /// with a service lookup.
        /// </summary>
        private bool _isInjected;
        private UICustomList _parentList;
        public bool CheckState { get; set; }
        public UICustomListValue(ICustomListValue customListValue) : base(customListValue) { }

        [BusinessEntityPropertyMapping("Value")]
        public string Value
        {
            get { return BusinessObject.Value; }
            set { BusinessObject.Value = value; }
        }

        [BusinessEntityPropertyMapping("CustomListId")]
        public UICustomList ParentCustomList
        {
            get
            {
                // An injected null stays null with no lookup. A null that was never injected is
                // looked up again on every read, because a failed build leaves the field null.
                if (!_isInjected && _parentList == null)
                {
                    _parentList = BuildUIObject<IIntCustomListService, ICustomList, UICustomList>(BusinessObject.CustomListId);
                }
                return _parentList;
            }
            set
            {
                // Marks the value as injected before storing it, so even assigning null stops
                // later automatic lookups.
                _isInjected = true;
                _parentList = value;
            }
        }

        public string FieldName
        {
            get
            {
                // ParentCustomList may trigger the service lookup here, and the getter runs again
                // on the next line, using the cached result.
                if (ParentCustomList != null)
                {
                    return ParentCustomList.FormattedName;
                }
                return string.Empty;
            }
        }
    }
}
