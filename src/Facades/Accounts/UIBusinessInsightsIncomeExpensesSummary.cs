/*
 * Graphable wrapper for an income and expenses summary. All of its members come from the generic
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
	public class UIBusinessInsightsIncomeExpensesSummary : UIBusinessInsightsGraphableSummary<IBusinessInsightsIncomeExpensesSummary>, IBusinessInsightsIncomeExpensesSummary
	{
		public UIBusinessInsightsIncomeExpensesSummary(IBusinessInsightsIncomeExpensesSummary summary)
			: base(summary) { }
	}
}
