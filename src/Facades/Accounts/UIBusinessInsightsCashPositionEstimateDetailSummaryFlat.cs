/*
 * Flattens a list of cash position estimate detail summaries into one object whose properties
 * carry a numeric suffix. The wrapped list is the BusinessObject. Three private accessors fetch
 * entries by identity 0, 1 and 2, and each numbered public property reads one field from one of
 * those entries. Suffix 1 reads identity 0, suffix 2 reads identity 1 and suffix 3 reads identity
 * 2. No entry is cached, so every property read repeats the identity lookup against the list and
 * returns whatever the list holds at that moment.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Presentation.API.Enums;
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCashPositionEstimateDetailSummaryFlat: UIObject<UIBusinessInsightsCashPositionEstimateDetailSummaryList>
	{
		public UIBusinessInsightsCashPositionEstimateDetailSummaryFlat (UIBusinessInsightsCashPositionEstimateDetailSummaryList list) : base (list) {}
		
		/// <summary>
		/// Resolves a property mapping to one entry of the wrapped list. A null mapping, or one
		/// without a MappedKey, returns null before any lookup. Otherwise MappedKey is used
		/// directly as the identity, so a key of 1 returns the same entry that the suffix-2
		/// properties read.
		/// </summary>
		public override object GetObjectByMapping (UIPropertyMappingSummary mapping)
		{
			if (mapping == null)
				return null;

			if (!mapping.MappedKey.HasValue)
				return null;

			return BusinessObject.GetObjectByIdentity (mapping.MappedKey.Value);
		}

		/// <summary>
		/// Identity 0 in the wrapped list; backs every property ending in 1, including
		/// MonthDescription1.
		/// </summary>
		private UIBusinessInsightsCashPositionEstimateDetailSummary SummaryThisMonth
		{
			get
			{
				return BusinessObject.GetObjectByIdentity(0);
			}
		}

		/// <summary>
		/// Identity 1; backs every property ending in 2.
		/// </summary>
		private UIBusinessInsightsCashPositionEstimateDetailSummary SummaryNextMonth
		{
			get
			{
				return BusinessObject.GetObjectByIdentity(1);
			}
		}

		/// <summary>
		/// Identity 2; backs every property ending in 3.
		/// </summary>
		private UIBusinessInsightsCashPositionEstimateDetailSummary SummaryLastMonth
		{
			get
			{
				return BusinessObject.GetObjectByIdentity(2);
			}
		}

		/// <summary>
		/// Each property ending in 1 forwards one field of the identity 0 entry unchanged. A field
		/// added here must also be added to the suffix-2 and suffix-3 blocks to keep the three
		/// months aligned.
		/// </summary>
		public int MonthID1
		{
			get
			{
				return SummaryThisMonth.MonthID;
			}
		}

		public decimal OpeningCashPosition1
		{
			get
			{
				return SummaryThisMonth.OpeningCashPosition;
			}
		}

		public decimal OutstandingInvoicesDue1
		{
			get
			{
				return SummaryThisMonth.OutstandingInvoicesDue;
			}
		}

		public decimal RecurringIncome1
		{
			get
			{
				return SummaryThisMonth.RecurringIncome;
			}
		}

		public decimal EstimatedIncome1
		{
			get
			{
				return SummaryThisMonth.EstimatedIncome;
			}
		}

		public decimal OutstandingBillsDue1
		{
			get
			{
				return SummaryThisMonth.OutstandingBillsDue;
			}
		}

		public decimal RecurringExpenses1
		{
			get
			{
				return SummaryThisMonth.RecurringExpenses;
			}
		}

		public decimal Payroll1
		{
			get
			{
				return SummaryThisMonth.Payroll;
			}
		}

		public decimal EstimatedExpenditure1
		{
			get
			{
				return SummaryThisMonth.EstimatedExpenditure;
			}
		}

		public decimal ClosingCashPosition1
		{
			get
			{
				return SummaryThisMonth.ClosingCashPosition;
			}
		}

		/// <summary>
		/// Properties ending in 2 mirror the suffix-1 block field for field, reading the identity 1
		/// entry instead.
		/// </summary>
		public int MonthID2
		{
			get
			{
				return SummaryNextMonth.MonthID;
			}
		}

		public decimal OpeningCashPosition2
		{
			get
			{
				return SummaryNextMonth.OpeningCashPosition;
			}
		}

		public decimal OutstandingInvoicesDue2
		{
			get
			{
				return SummaryNextMonth.OutstandingInvoicesDue;
			}
		}

		public decimal RecurringIncome2
		{
			get
			{
				return SummaryNextMonth.RecurringIncome;
			}
		}

		public decimal EstimatedIncome2
		{
			get
			{
				return SummaryNextMonth.EstimatedIncome;
			}
		}

		public decimal OutstandingBillsDue2
		{
			get
			{
				return SummaryNextMonth.OutstandingBillsDue;
			}
		}

		public decimal RecurringExpenses2
		{
			get
			{
				return SummaryNextMonth.RecurringExpenses;
			}
		}

		public decimal Payroll2
		{
			get
			{
				return SummaryNextMonth.Payroll;
			}
		}

		public decimal EstimatedExpenditure2
		{
			get
			{
				return SummaryNextMonth.EstimatedExpenditure;
			}
		}

		public decimal ClosingCashPosition2
		{
			get
			{
				return SummaryNextMonth.ClosingCashPosition;
			}
		}

		/// <summary>
		/// Properties ending in 3 read the identity 2 entry.
		/// </summary>
		public int MonthID3
		{
			get
			{
				return SummaryLastMonth.MonthID;
			}
		}

		public decimal OpeningCashPosition3
		{
			get
			{
				return SummaryLastMonth.OpeningCashPosition;
			}
		}

		public decimal OutstandingInvoicesDue3
		{
			get
			{
				return SummaryLastMonth.OutstandingInvoicesDue;
			}
		}

		public decimal RecurringIncome3
		{
			get
			{
				return SummaryLastMonth.RecurringIncome;
			}
		}

		public decimal EstimatedIncome3
		{
			get
			{
				return SummaryLastMonth.EstimatedIncome;
			}
		}

		public decimal OutstandingBillsDue3
		{
			get
			{
				return SummaryLastMonth.OutstandingBillsDue;
			}
		}

		public decimal RecurringExpenses3
		{
			get
			{
				return SummaryLastMonth.RecurringExpenses;
			}
		}

		public decimal Payroll3
		{
			get
			{
				return SummaryLastMonth.Payroll;
			}
		}

		public decimal EstimatedExpenditure3
		{
			get
			{
				return SummaryLastMonth.EstimatedExpenditure;
			}
		}

		public decimal ClosingCashPosition3
		{
			get
			{
				return SummaryLastMonth.ClosingCashPosition;
			}
		}

		/// <summary>
		/// Month descriptions follow the same suffix-to-identity pairing as the numeric blocks
		/// above: 1 to 0, 2 to 1 and 3 to 2.
		/// </summary>
		public string MonthDescription1 {
			get {
				return SummaryThisMonth.MonthDescription;
			}
		}

		public string MonthDescription2 {
			get {
				return SummaryNextMonth.MonthDescription;
			}
		}

		public string MonthDescription3 {
			get {
				return SummaryLastMonth.MonthDescription;
			}
		}
	}
}
