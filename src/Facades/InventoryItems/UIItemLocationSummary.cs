namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using Base;
	using Presentation.API.PresentationEntities;

	/// <summary>
	/// UI wrapper for Inventory Item Location Summary
	/// </summary>
	public class UIItemLocationSummary : UIObject<IItemLocationSummary>
    {
		/// <summary>
		/// Constructor for UIItemLocationSummary
		/// </summary>
		/// <param name="location"></param>
		public UIItemLocationSummary(IItemLocationSummary location) : base(location) { }

		/// <summary>
		/// Itembin source item Id
		/// </summary>
		public int Id
		{
			// Every member is read-only, so this wrapper is only for display of stock held per
			// location.
			get { return BusinessObject.Id; }
		}

		/// <summary>
		/// Location item Id that associates with Locations
		/// </summary>
		public string LocationId
		{
			// A string key, unlike the integer Id, linking this row to its location.
			get { return BusinessObject.LocationId; }
		}

		/// <summary>
		/// Name of the Location e.g Default, Shop Floor etc
		/// </summary>
		public string LocationName
		{
			get { return BusinessObject.LocationName; }
		}

		/// <summary>
		/// Quantity of the item in the location
		/// </summary>
		public double Quantity
		{
			// A plain double, so a location row always carries a quantity and never a null.
			get { return BusinessObject.Quantity; }
		}
	}
}
