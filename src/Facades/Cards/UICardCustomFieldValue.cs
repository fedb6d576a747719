/*
 * Wraps a card's custom field value for the UI, passing the string Value and the integer Index
 * straight to and from the business object, and provides a list type over such values.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UICardCustomFieldValue : UIEntity<ICardCustomFieldValue>
    {
        public UICardCustomFieldValue(ICardCustomFieldValue CardCustomFieldValue) : base(CardCustomFieldValue) { }

        public String Value
        {
            get
            {
                return BusinessObject.Value;
            }
            set
            {
                BusinessObject.Value = value;
            }
        }
        /// <summary>
        /// Stored exactly as given; nothing in this class checks its range or keeps it unique.
        /// </summary>
        public Int32 Index
        {
            get
            {
                return BusinessObject.Index;
            }
            set
            {
                BusinessObject.Index = value;
            }
        }
    }

    public class UICardCustomFieldValueList : UIEntityList<UICardCustomFieldValue, ICardCustomFieldValue>
    {
        public UICardCustomFieldValueList() { }

        public UICardCustomFieldValueList(IEnumerable<ICardCustomFieldValue> CardCustomFieldValueList)
            : base(CardCustomFieldValueList) { }
    }
}
