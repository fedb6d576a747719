/*
 * Wraps one cumulative P&L summary entry, exposing its description and value unchanged.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCumulativeIncomeExpensesPLSummary : UIObject<IBusinessInsightsCumulativePLSummary>, IBusinessInsightsCumulativePLSummary
	{
		public UIBusinessInsightsCumulativeIncomeExpensesPLSummary(IBusinessInsightsCumulativePLSummary summary)
			: base(summary) { }

		public string Description
		{
			get
			{
				return BusinessObject.Description;
			}
		}

		/// <summary>
		/// Reads through to the wrapped entry on each access, so nothing is cached here.
		/// </summary>
		public decimal Value
		{
			get
			{
				return BusinessObject.Value;
			}
		}
	}
}
