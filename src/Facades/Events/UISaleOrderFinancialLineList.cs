using VALNEVIK.Huxley.UI.Model.Facades.Events;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Defines a UI List of Sale Order Financial Lines
	/// </summary>
	public class UISaleOrderFinancialLineList : UIFinancialLineList<UISaleOrderFinancialLine>
	{
		/// <summary>
		/// Creates a new list of financial lines for the Sale Order from the provided lines and freight line
		/// </summary>
		/// <param name="lines">The UI lines</param>
		/// <param name="freight">The UI freight line (may be <code>Null</code>)</param>
		public UISaleOrderFinancialLineList(IEnumerable<UISaleOrderLineBase> lines, UISaleOrderFreightLine freight)
		{
			// Only the order's financial lines are taken, filtered by type, and the order of the
			// incoming lines is kept.
			AddRange(lines.OfType<UISaleOrderFinancialLine>());
			if (freight != null)
			{
				// Freight is added after the item lines and only when present, so it also takes
				// part in the tax calculation for the order.
				Add(freight);
			}
		}
	}
}
