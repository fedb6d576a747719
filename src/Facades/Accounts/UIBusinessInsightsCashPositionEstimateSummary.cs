/*
 * Wraps a cash position estimate summary for the UI. Description and Value are inherited from the
 * graphable summary base. The remaining properties hand back the wrapped object's category
 * sequences unchanged, without wrapping or copying their items.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Presentation.API.Controllers;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCashPositionEstimateSummary : UIBusinessInsightsGraphableSummary<IBusinessInsightsCashPositionEstimateSummary>, IBusinessInsightsCashPositionEstimateSummary
	{
		public UIBusinessInsightsCashPositionEstimateSummary(IBusinessInsightsCashPositionEstimateSummary summary)
			: base(summary)
		{ }

		/// <summary>
		/// Each sequence holds items of the same summary interface, so every item also exposes its
		/// own Description and Value. The wrapped object's sequence is returned as is.
		/// </summary>
		public IEnumerable<IBusinessInsightsCashPositionEstimateSummary> RecurringIncome
		{
			get { return BusinessObject.RecurringIncome; }
		}

		public IEnumerable<IBusinessInsightsCashPositionEstimateSummary> OutstandingInvoiceDue
		{
			get { return BusinessObject.OutstandingInvoiceDue; }
		}

		public IEnumerable<IBusinessInsightsCashPositionEstimateSummary> EstimatedPayroll
		{
			get { return BusinessObject.EstimatedPayroll; }
		}

		public IEnumerable<IBusinessInsightsCashPositionEstimateSummary> RecurringExpenses
		{
			get { return BusinessObject.RecurringExpenses; }
		}

		public IEnumerable<IBusinessInsightsCashPositionEstimateSummary> OutstandingBillsDue
		{
			get { return BusinessObject.OutstandingBillsDue; }
		}

		public IEnumerable<IBusinessInsightsCashPositionEstimateSummary> NetCash
		{
			get { return BusinessObject.NetCash; }
		}
	}
}
