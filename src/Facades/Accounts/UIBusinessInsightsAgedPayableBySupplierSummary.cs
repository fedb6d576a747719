/*
 * Read-only UI wrapper over an aged payables summary for one supplier. Every property reads
 * straight from the wrapped BusinessObject given to the constructor, so values change only when
 * that object changes. Nothing is computed, cached or validated at this level.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsAgedPayableBySupplierSummary : UIObject<IBusinessInsightsAgedPayableBySupplierSummary>, IBusinessInsightsAgedPayableBySupplierSummary
    {
        public UIBusinessInsightsAgedPayableBySupplierSummary(IBusinessInsightsAgedPayableBySupplierSummary summary)
            : base(summary)
        {
        }

        public string SupplierName
        {
            get { return BusinessObject.SupplierName; }
        }

        public int SupplierDataRecordId
        {
            get { return BusinessObject.SupplierDataRecordId; }
        }

        public decimal TotalDue
        {
            get { return BusinessObject.TotalDue; }
        }

        /// <summary>
        /// The four age buckets and TotalDue are returned exactly as supplied. Nothing here checks
        /// that the buckets add up to the total.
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
