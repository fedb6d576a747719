/*
 * Exposes a job summary row to the UI as read-through properties, and adds name and number strings
 * indented by job level for hierarchical display.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Jobs
{
    public class UIJobSummary : UIObject<IJobSummary>
    {
        public UIJobSummary(IJobSummary job)
            : base(job)
        {
        }

        public int Id => BusinessObject.Id;

        public string JobName => BusinessObject.Name;

        public string JobNumber => BusinessObject.Identifier;

        public int Joblevel => BusinessObject.Joblevel;

        /// <summary>
        /// Prefixes five spaces per level below the first: Joblevel 1 gives no padding and Joblevel
        /// 3 gives ten spaces.
        /// </summary>
        public string PaddedJobNumber => new string(' ', (5 * (this.Joblevel - 1))) + this.JobNumber;

        /// <summary>
        /// Same indentation as PaddedJobNumber, applied to the name.
        /// </summary>
        public string PaddedJobName => new string(' ', (5 * (this.Joblevel - 1))) + this.JobName;

        public bool IsActive => BusinessObject.IsActive;

        public decimal CurrentBalanceIncome => BusinessObject.CurrentBalanceIncome;

        public decimal CurrentBalanceCosts => BusinessObject.CurrentBalanceCosts;

        public decimal CurrentBalanceExpenses => BusinessObject.CurrentBalanceExpenses;

        public decimal NetProfitLoss => BusinessObject.NetProfitLoss;

        public bool IsJobHeader => BusinessObject.IsJobHeader;

        public int? ParentJobId => BusinessObject.ParentJobId;
    }
}
