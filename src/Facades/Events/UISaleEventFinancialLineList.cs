using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
	/// <summary>
	/// Defines a UI List of Sale Event Financial Lines
	/// </summary>
	public class UISaleEventFinancialLineList : UIFinancialLineList<UISaleEventFinancialLine>
	{
		/// <summary>
		/// Creates a new list of financial lines for the Sale Event from the provided lines and freight line
		/// </summary>
		/// <param name="lines">The UI lines</param>
		/// <param name="freight">The UI freight line (may be <code>Null</code>)</param>
		public UISaleEventFinancialLineList(IEnumerable<UISaleEventLineBase> lines, UISaleEventFreightLine freight)
		{
			// Only financial lines are kept. Other line kinds in the source are left out so they
			// do not enter tax calculation, and source order is kept.
			AddRange(lines.OfType<UISaleEventFinancialLine>());
			if (freight != null)
			{
				// Freight goes last and only when present, so a sale with no freight gives a list
				// of just the item lines.
				Add(freight);
			}
		}
	}
}
