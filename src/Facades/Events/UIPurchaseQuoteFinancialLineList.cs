using VALNEVIK.Huxley.UI.Model.Facades.Events;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Defines a UI List of PurchaseQuote  Event Financial Lines
	/// </summary>
	public class UIPurchaseQuoteFinancialLineList : UIFinancialLineList<UIPurchaseQuoteFinancialLine>
	{
		/// <summary>
		/// Creates a new list of financial lines for the PurchaseQuote Event from the provided lines and freight line
		/// </summary>
		/// <param name="lines">The UI lines</param>
		/// <param name="freight">The UI freight line (may be <code>Null</code>)</param>
		public UIPurchaseQuoteFinancialLineList(IEnumerable<UIPurchaseQuoteLineBase> lines, UIPurchaseQuoteFreightLine freight)
		{
			// Only the purchase quote's financial lines are taken, filtered by type. Other line
			// kinds are dropped, and source order is kept.
			AddRange(lines.OfType<UIPurchaseQuoteFinancialLine>());
			if (freight != null)
			{
				// Freight is appended after all item lines and only when present, so it is taxed
				// along with them.
				Add(freight);
			}
		}
	}
}
