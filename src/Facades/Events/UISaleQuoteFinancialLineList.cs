using VALNEVIK.Huxley.UI.Model.Facades.Events;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Defines a UI List of Sale Quote Financial Lines
	/// </summary>
	public class UISaleQuoteFinancialLineList : UIFinancialLineList<UISaleQuoteFinancialLine>
	{
		/// <summary>
		/// Creates a new list of financial lines for the Sale Quote from the provided lines and freight line
		/// </summary>
		/// <param name="lines">The UI lines</param>
		/// <param name="freight">The UI freight line (may be <code>Null</code>)</param>
		public UISaleQuoteFinancialLineList(IEnumerable<UISaleQuoteLineBase> lines, UISaleQuoteFreightLine freight)
		{
			// Only the quote's financial lines are taken, filtered by type, and the order of the
			// incoming lines is kept.
			AddRange(lines.OfType<UISaleQuoteFinancialLine>());
			if (freight != null)
			{
				// Freight is added after the item lines and only when present, so it also takes
				// part in the tax calculation for the quote.
				Add(freight);
			}
		}
	}
}
