/*
 * Read-only UI wrapper over an item copy-from summary. It exposes the id, number, name and on-hand
 * quantity for display and has no setters, so nothing is written back through it.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	public class UIItemCopyFromSummary : UIObject<IItemCopyFromSummary>
	{
		public UIItemCopyFromSummary(IItemCopyFromSummary item)
			: base(item)
		{
		}

		public int Id
		{
			get
			{
				return BusinessObject.Id;
			}
		}

		public string ItemNumber
		{
			get
			{
				return BusinessObject.ItemNumber;
			}
		}

		public string Name
		{
			get
			{
				return BusinessObject.Name;
			}
		}

		public double OnHand
		{
			get
			{
				return BusinessObject.OnHand;
			}
		}
	}
}
