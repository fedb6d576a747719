using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Defines a UI List of Purchase  Event Financial Lines
	/// </summary>
	public class UIPurchaseEventFinancialLineList : UIFinancialLineList<UIPurchaseEventFinancialLine>
	{
		/// <summary>
		/// Creates a new list of financial lines for the Purchase Event from the provided lines and freight line
		/// </summary>
		/// <param name="lines">The UI lines</param>
		/// <param name="freight">The UI freight line (may be <code>Null</code>)</param>
		public UIPurchaseEventFinancialLineList(IEnumerable<UIPurchaseEventLineBase> lines, UIPurchaseEventFreightLine freight)
		{
			// Only the purchase's financial lines are taken, filtered by type. Other line kinds
			// are dropped, and source order is kept.
			AddRange(lines.OfType<UIPurchaseEventFinancialLine>());
			if (freight != null)
			{
				// Freight is appended last and only when present, so a purchase with no freight
				// gives a list of just the item lines.
				Add(freight);
			}
		}
	}
}
