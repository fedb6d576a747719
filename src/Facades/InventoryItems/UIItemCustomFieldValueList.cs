namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using System.Collections.Generic;
	using Base;
	using VALNEVIK.Huxley.API.Entities;

	/// <summary>
	/// A list of item's custom field values.
	/// </summary>
	public class UIItemCustomFieldValueList : UIEntityList<UIItemCustomFieldValue, IItemCustomFieldValue>
	{
		/// <summary>
		/// Default constructor for UIItemCustomFieldValueList.
		/// </summary>
		public UIItemCustomFieldValueList() { }

		/// <summary>
		/// Custom constructor for UIItemCustomFieldValueList.
		/// </summary>
		/// <param name="itemCustomFieldValueList"></param>
		public UIItemCustomFieldValueList(IEnumerable<IItemCustomFieldValue> itemCustomFieldValueList) : base(itemCustomFieldValueList) { }
	}
}
