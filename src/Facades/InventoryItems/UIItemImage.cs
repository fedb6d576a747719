namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using System.Drawing;

	using Base;
	using VALNEVIK.Huxley.API.Entities;

	/// <summary>
	/// UI wrapper for Item's Image
	/// </summary>
	public class UIItemImage : UIEntity<IItemImage>
    {
		/// <summary>
		/// Custom constructor for UIItemImage
		/// </summary>
		/// <param name="itemImage"></param>
        public UIItemImage(IItemImage itemImage)
            : base(itemImage)
        {
        }

		/// <summary>
		/// Item Id
		/// </summary>
        public int ItemId
        {
            // Read-only here; the owning item is never changed through this wrapper.
            get { return BusinessObject.ItemId; }
        }

		/// <summary>
		/// Item Image
		/// </summary>
        public Image ItemImage
        {
            // The image object is handed over as is; the setter stores the caller's instance on
            // the business object.
            get { return BusinessObject.ItemImage; }
            set { BusinessObject.ItemImage = value; }
        }
    }
}
