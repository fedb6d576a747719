/*
 * Graphable wrapper for a top customers summary. All of its members come from the generic base.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	/// <summary>
	/// Adds no members; the constructor only passes the summary to the base.
	/// </summary>
	public class UIBusinessInsightsTopCustomersSummary : UIBusinessInsightsGraphableSummary<IBusinessInsightsTopCustomersSummary>, IBusinessInsightsTopCustomersSummary
	{
		public UIBusinessInsightsTopCustomersSummary(IBusinessInsightsTopCustomersSummary summary)
			: base(summary) { }
	}
}
