/*
 * Freight line for sale events that reuses the financial line's amount and tax handling and
 * exposes its entity as ISaleEventFreightLine. It moves amounts between local and foreign currency
 * when the sale's currency changes, and the base Account setter skips tax code defaulting for it.
 */
using System;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleEventFreightLine : UISaleEventFinancialLine,IUIEntity<ISaleEventFreightLine>
	{
		#region Constructors

		/// <summary>
		/// Creates an instance of <see cref="UISaleEventFreightLine"/> 
		/// </summary>
		public UISaleEventFreightLine()
		{
			Initialise();
		}

		/// <summary>
		/// Creates an instance of <see cref="UISaleEventFreightLine"/> from a <see cref="ISaleEventFreightLine"/> 
		/// </summary>
		public UISaleEventFreightLine(ISaleEventFreightLine saleEventLine) : base(saleEventLine)
		{
			Initialise();
		}

		#endregion

		#region Methods 

		private void Initialise()
		{
			// Both constructors turn property change notifications on.
			SuppressUIPropertyChanged = false;
		}

		#endregion 

		#region "Business Object"

		public new ISaleEventFreightLine BusinessObject
		{
			get { return (ISaleEventFreightLine)base.BusinessObject; }
		}

		public new void InjectBusinessObject(ISaleEventFreightLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		#endregion

		/// <summary>
		/// Declared new, so it runs only when called through this type. Local to foreign copies the
		/// local amount into the foreign one. Foreign to local reads the foreign amount, zeroes it,
		/// then assigns it as the local amount. Foreign to foreign recalculates tax and reconverts
		/// at the current rate, and local to local does nothing.
		/// </summary>
		public new void HandleCurrencyChange(bool wasLocalCurrency, bool isLocalCurrency)
		{
			if (wasLocalCurrency && !isLocalCurrency)
			{
				AmountForeign = Amount;
			}
			if (!wasLocalCurrency & isLocalCurrency)
			{
				var amtForeign = AmountForeign;
				AmountForeign = 0;
				Amount = amtForeign;
			}
			if (!wasLocalCurrency && !isLocalCurrency)
			{
				CalculateTaxAmount();
				CalculateLocalAmountFromForeignAmount();
			}
		}
	}
}
