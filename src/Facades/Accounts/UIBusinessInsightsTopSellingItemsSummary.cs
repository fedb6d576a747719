/*
 * Graphable wrapper for a top selling items summary. All of its members come from the generic
 * base.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	/// <summary>
	/// Adds no members; the constructor only passes the summary to the base.
	/// </summary>
	public class UIBusinessInsightsTopSellingItemsSummary : UIBusinessInsightsGraphableSummary<IBusinessInsightsTopSellingItemsSummary>, IBusinessInsightsTopSellingItemsSummary
	{
		public UIBusinessInsightsTopSellingItemsSummary(IBusinessInsightsTopSellingItemsSummary summary)
			: base(summary) { }
	}
}
