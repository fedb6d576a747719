/*
 * Freight line facade for sale quotes that exposes its entity as ISaleQuoteFreightLine and handles
 * currency changes through the amount and tax members of UISaleQuoteFinancialLine.
 * HandleCurrencyChange follows the same steps as the sale event freight line: it carries the
 * amount across when switching between local and foreign currency, and recalculates tax and the
 * local amount when both currencies are foreign.
 */
using System;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	public class UISaleQuoteFreightLine : UISaleQuoteFinancialLine,IUIEntity<ISaleQuoteFreightLine>
	{
		#region Constructors

		/// <summary>
		/// Creates an instance of <see cref="UISaleQuoteFreightLine"/> 
		/// </summary>
		public UISaleQuoteFreightLine()
		{
		}

		/// <summary>
		/// Creates an instance of <see cref="UISaleQuoteFreightLine"/> from a <see cref="ISaleQuoteFreightLine"/> 
		/// </summary>
		public UISaleQuoteFreightLine(ISaleQuoteFreightLine saleQuoteLine) : base(saleQuoteLine)
		{
		}

		#endregion 

		#region "Business Object"

		public new ISaleQuoteFreightLine BusinessObject
		{
			get { return (ISaleQuoteFreightLine)base.BusinessObject; }
		}

		public new void InjectBusinessObject(ISaleQuoteFreightLine businessObject)
		{
			base.InjectBusinessObject(businessObject);
		}

		#endregion

		/// <summary>
		/// Declared new, so a call through a base-typed reference skips it; in the foreign to local
		/// case the foreign amount is zeroed before the local one is assigned.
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
