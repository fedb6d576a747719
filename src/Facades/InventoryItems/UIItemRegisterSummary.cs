namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
	using System;

	using Base;
	using Presentation.API.PresentationEntities;

	/// <summary>
	/// UI wrapper for Inventory Item Register Summary
	/// </summary>
	public class UIItemRegisterSummary : UIObject<IItemRegisterSummary>
	{
		/// <summary>
		/// Constructor for UIItemRegisterSummary
		/// </summary>
		/// <param name="pObj"></param>
		public UIItemRegisterSummary(IItemRegisterSummary pObj) : base(pObj) { }

		/// <summary>
		/// Item register source item Id
		/// </summary>
		public int Id
		{
			// Used by GetIdentity, so two rows with the same Id are treated as the same register
			// entry.
			get { return BusinessObject.Id; }
		}

		/// <summary>
		/// Corresponding Date for the register source
		/// </summary>
		public DateTime? Date
		{
			// Date, quantities and amounts are all nullable. The grid must allow blanks for
			// entries that lack them.
			get { return BusinessObject.Date; }
		}

		/// <summary>
		/// Source Type name e.g Purchase
		/// </summary>
		public string Source
		{
			get { return BusinessObject.Source; }
		}

		/// <summary>
		/// Register Source ID No.
		/// </summary>
		public string IDNo
		{
			get { return BusinessObject.IDNo; }
		}

		/// <summary>
		/// Item Number
		/// </summary>
		public string ItemNumber
		{
			get { return BusinessObject.ItemNumber; }
		}

		/// <summary>
		/// Memo
		/// </summary>
		public string Memo
		{
			get { return BusinessObject.Memo; }
		}

		/// <summary>
		/// Quantity of the item
		/// </summary>
		public double? Quantity
		{
			get { return BusinessObject.Quantity; }
		}

		/// <summary>
		/// Total Amount 
		/// </summary>
		public decimal? Amount
		{
			get { return BusinessObject.Amount; }
		}

		/// <summary>
		/// Quantity On hand
		/// </summary>
		public double? OnHand
		{
			get { return BusinessObject.OnHand; }
		}

		/// <summary>
		/// Amount of item in worth
		/// </summary>
		public decimal? CurrentValue
		{
			get { return BusinessObject.CurrentValue; }
		}

		/// <summary>
		/// Source type to indicate where it where this transation come from
		/// </summary>
		public InventorySourceType Type
		{
			// Type tells the screen which kind of source document produced this entry.
			get { return BusinessObject.Type; }
		}

		/// <summary>
		/// Indicates if the business event is allowed to change
		/// </summary>
		public bool IsBusinessEventAllowChange
		{
			// These two flags come from the business layer. The wrapper does not work them out, so
			// edit and delete rules stay there.
			get { return BusinessObject.IsBusinessEventAllowChange; }
		}

		/// <summary>
		/// Indicates if the business event is allowed to delete
		/// </summary>
		public bool IsBusinessEventAllowDelete
		{
			get { return BusinessObject.IsBusinessEventAllowDelete; }
		}

		/// <summary>
		/// Override method used to return a uniquely identifiable object
		/// </summary>
		/// <returns>nullable integer</returns>
		public override int? GetIdentity()
		{
			// Identity is the register source Id. It must stay unique within one list for
			// selection and refresh to match rows.
			return Id;
		}
	}
}
