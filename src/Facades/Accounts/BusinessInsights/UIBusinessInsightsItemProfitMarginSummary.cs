/*
 * Presents item profit-margin figures to the UI by forwarding each property to the wrapped
 * business object, with nothing computed here. The price, margin and quantity figures are nullable
 * and passed on as they are, so a figure the business object leaves unset stays null rather than
 * becoming zero. The three flags also come directly from the business object.
 */
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts.BusinessInsights
{
    public class UIBusinessInsightsItemProfitMarginSummary : UIObject<IBusinessInsightsItemProfitMarginSummary>, IBusinessInsightsItemProfitMarginSummary
    {
        public UIBusinessInsightsItemProfitMarginSummary(IBusinessInsightsItemProfitMarginSummary summary)
            : base(summary)
        {

        }

        public string ItemNumber
        {
            get { return BusinessObject.ItemNumber; }
        }

        public string ItemName
        {
            get { return BusinessObject.ItemName; }
        }

        public decimal? Sell
        {
            get { return BusinessObject.Sell; }
        }

        public decimal? Buy
        {
            get { return BusinessObject.Buy; }

        }

        /// <summary>
        /// Both the margin and its percentage come straight from the business object; this wrapper
        /// holds no rule that links them to Sell and Buy.
        /// </summary>
        public decimal? ProfitMargin
        {
            get { return BusinessObject.ProfitMargin; }
        }

        public decimal? ProfitMarginPercentage
        {
            get { return BusinessObject.ProfitMarginPercentage; }
        }

        public decimal? QuantitySold
        {
            get { return BusinessObject.QuantitySold; }
        }

        public bool BuyItem
        {
            get { return BusinessObject.BuyItem; }
        }

        public bool SellItem
        {
            get { return BusinessObject.SellItem; }
        }

        public bool InventoryItem
        {
            get { return BusinessObject.InventoryItem; }
        }
    }
}
