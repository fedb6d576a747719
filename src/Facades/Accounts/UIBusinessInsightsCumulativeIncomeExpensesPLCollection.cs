/*
 * Wraps a cumulative P&L collection and exposes its income, profit and expenses series. Each
 * sequence comes unchanged from the wrapped collection.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCumulativeIncomeExpensesPLCollection : UIObject<IBusinessInsightsCumulativePLCollection>, IBusinessInsightsCumulativePLCollection
	{
		public UIBusinessInsightsCumulativeIncomeExpensesPLCollection(IBusinessInsightsCumulativePLCollection collection)
			: base(collection)
		{ }

		/// <summary>
		/// Items are the cumulative P&amp;L summary interface, not UI wrappers.
		/// </summary>
		public IEnumerable<IBusinessInsightsCumulativePLSummary> Income
		{
			get { return BusinessObject.Income; }
		}

		public IEnumerable<IBusinessInsightsCumulativePLSummary> Profit
		{
			get { return BusinessObject.Profit; }
		}

		public IEnumerable<IBusinessInsightsCumulativePLSummary> Expenses
		{
			get { return BusinessObject.Expenses; }
		}
	}
}
