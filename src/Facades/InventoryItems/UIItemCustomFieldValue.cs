/*
 * Wraps one custom field value of an item for the UI. Value and Index are read from and written to
 * the business object with no checks or caching.
 */
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.CustomFields;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    public class UIItemCustomFieldValue : UIEntity<VALNEVIK.Huxley.API.Entities.IItemCustomFieldValue>
	{
		public UIItemCustomFieldValue(VALNEVIK.Huxley.API.Entities.IItemCustomFieldValue itemCustomFieldValue)
			: base(itemCustomFieldValue)
		{ }

		public string Value
		{
			get { return BusinessObject.Value; }
			set { BusinessObject.Value = value; }
		}

		/// <summary>
		/// The position is stored exactly as given, with no range check here.
		/// </summary>
		public int Index
		{
			get { return BusinessObject.Index; }
			set { BusinessObject.Index = value; }
		}
	}
}
