/*
 * Presents one month of a cash position estimate, plus a typed list of such rows. Money figures
 * pass straight through from the wrapped summary. MonthID serves both as the row identity and as a
 * month offset from the client's current date, which yields a month name.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsCashPositionEstimateDetailSummary : UIObject<IBusinessInsightsCashPositionEstimateDetailSummary>,
        IBusinessInsightsCashPositionEstimateDetailSummary
    {
        public UIBusinessInsightsCashPositionEstimateDetailSummary(IBusinessInsightsCashPositionEstimateDetailSummary summary)
            : base(summary)
        {
        }

        /// <summary>
        /// Rows are told apart by their month offset. Two rows with the same MonthID would share an
        /// identity.
        /// </summary>
        public override int? GetIdentity()
        {
            return MonthID;
        }

        public int MonthID
        {
            get { return BusinessObject.MonthID; }
        }

        public string MonthDescription
        {
            get
            {
                // The name is recomputed on every read from the client's current date plus MonthID
                // months, keeping only the full month name. For example, offset 0 read in March
                // gives March, and offset 2 gives May. The name follows the current culture, as
                // ToString("MMMM") does.
                var now = DateUtility.NowForClient();
                now = now.AddMonths(MonthID);

                return now.ToString("MMMM");
            }
        }

        public decimal OpeningCashPosition
        {
            get { return BusinessObject.OpeningCashPosition; }
        }

        public decimal OutstandingInvoicesDue
        {
            get { return BusinessObject.OutstandingInvoicesDue; }
        }

        public decimal RecurringIncome
        {
            get { return BusinessObject.RecurringIncome; }
        }

        public decimal EstimatedIncome
        {
            get { return BusinessObject.EstimatedIncome; }
        }

        public decimal OutstandingBillsDue
        {
            get { return BusinessObject.OutstandingBillsDue; }
        }

        public decimal RecurringExpenses
        {
            get { return BusinessObject.RecurringExpenses; }
        }

        public decimal Payroll
        {
            get { return BusinessObject.Payroll; }
        }

        public decimal EstimatedExpenditure
        {
            get { return BusinessObject.EstimatedExpenditure; }
        }

        public decimal ClosingCashPosition
        {
            get { return BusinessObject.ClosingCashPosition; }
        }
    }

    /// <summary>
    /// A list of the month rows above. The second constructor hands the wrapped summaries to the
    /// UIObjectList base.
    /// </summary>
    public class UIBusinessInsightsCashPositionEstimateDetailSummaryList : UIObjectList<UIBusinessInsightsCashPositionEstimateDetailSummary, IBusinessInsightsCashPositionEstimateDetailSummary>
    {
        public UIBusinessInsightsCashPositionEstimateDetailSummaryList()
        {
        }

        public UIBusinessInsightsCashPositionEstimateDetailSummaryList(System.Collections.Generic.IList<IBusinessInsightsCashPositionEstimateDetailSummary> summary)
            : base(summary)
        {
        }
    }
}
