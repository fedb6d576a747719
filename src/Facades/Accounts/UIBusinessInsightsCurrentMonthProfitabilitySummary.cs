/*
 * Wraps one current-month profitability entry but also works without a business object. While one
 * is present, Description and Value read from it, and the setters only change local fields that
 * are then ignored. With none, the local fields are returned: the description defaults to empty
 * and the value to zero.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
    public class UIBusinessInsightsCurrentMonthProfitabilitySummary : UIObject<IBusinessInsightsCurrentMonthProfitabilitySummary>, IBusinessInsightsCurrentMonthProfitabilitySummary
    {
        public UIBusinessInsightsCurrentMonthProfitabilitySummary(IBusinessInsightsCurrentMonthProfitabilitySummary summary) : base(summary)
        { }

        private decimal _value;
        private string _description = "";
        public string Description
        {
            // Assigning Description has no visible effect while BusinessObject is non-null.
            get { return null != BusinessObject ? BusinessObject.Description : _description; }
            set { _description = value; }
        }

        public decimal Value
        {
            get { return null != BusinessObject ? BusinessObject.Value : _value; }
            set { _value = value; }
        }
    }
}
