/*
 * Read-only row for choosing which statements to print. It passes through the payee, balance and
 * related business event ids from the summary and adds check state for selection.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIPrintStatementsSummary : UIObject<IPrintStatementsSummary>, IUICheckable
    {
        public UIPrintStatementsSummary(IPrintStatementsSummary summary)
            : base(summary)
        {
        }

        public int Id
        {
            get
            {
                return BusinessObject.Id;
            }
        }

        public string Payee
        {
            get
            {
                return BusinessObject.Payee;
            }
        }

        public decimal Balance
        {
            get
            {
                return BusinessObject.Balance;
            }
        }

        public IEnumerable<int> BusinessEventIds
        {
            get
            {
                // The ids of the business events this statement row covers, read from the summary
                // on each access.
                return BusinessObject.BusinessEventIds;
            }
        }

        #region IUICheckable Members

        /// <summary>
        /// Checked and ReadOnly satisfy IUICheckable and are stored only on this wrapper, not on
        /// the summary.
        /// </summary>
        public bool Checked { get; set; }

        public bool ReadOnly { get; set; }

        #endregion
    }
}
