namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using System.Collections.Generic;

	using Base;
	using VALNEVIK.Huxley.API.Entities;

	/// <summary>
	/// UI wrapper for Item's history list
	/// </summary>
	public class UIItemHistoryLineList : UIEntityList<UIItemHistoryLine, IItemHistoryLine>
    {
		/// <summary>
		/// Default Constructor for List creation.
		/// </summary>
		public UIItemHistoryLineList() { }

		/// <summary>
		/// Custom Constructor for ItemHistoryLineList
		/// </summary>
		/// <param name="itemHistoryLines"></param>
		public UIItemHistoryLineList(IList<IItemHistoryLine> itemHistoryLines) : base(itemHistoryLines) { }

		/// <summary>
		/// Custom Constructor for ItemHisotryLineList
		/// </summary>
		/// <param name="itemHistoryLines"></param>
		public UIItemHistoryLineList(IEnumerable<IItemHistoryLine> itemHistoryLines) : base(itemHistoryLines) { }
	}
}
