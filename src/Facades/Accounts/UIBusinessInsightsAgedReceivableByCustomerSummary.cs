/*
 * Read-only UI wrapper over an aged receivables summary for one customer. Each getter passes the
 * matching value of the wrapped BusinessObject through unchanged, so the facade holds no state of
 * its own beyond that reference.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsAgedReceivableByCustomerSummary : UIObject<IBusinessInsightsAgedReceivableByCustomerSummary>, IBusinessInsightsAgedReceivableByCustomerSummary
    {
        public UIBusinessInsightsAgedReceivableByCustomerSummary(IBusinessInsightsAgedReceivableByCustomerSummary summary)
            : base(summary)
        {
        }

        public string CustomerName
        {
            get { return BusinessObject.CustomerName; }
        }

        public int CustomerDataRecordId
        {
            get { return BusinessObject.CustomerDataRecordId; }
        }

        public decimal TotalDue
        {
            // Read from the source as supplied.
            get { return BusinessObject.TotalDue; }
        }

        /// <summary>
        /// The age buckets are passed through independently of TotalDue. No sum or consistency
        /// check is made between them.
        /// </summary>
        public decimal Value0_30
        {
            get { return BusinessObject.Value0_30; }
        }

        public decimal Value31_60
        {
            get { return BusinessObject.Value31_60; }
        }

        public decimal Value61_90
        {
            get { return BusinessObject.Value61_90; }
        }

        public decimal ValueOver90
        {
            get { return BusinessObject.ValueOver90; }
        }
    }
}
