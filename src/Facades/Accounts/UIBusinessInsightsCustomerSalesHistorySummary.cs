/*
 * Wraps a customer sales history summary for the UI. It passes through name, last sale and payment
 * dates, average days to pay, and current and previous financial year sales.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Audit;
using System;
using VALNEVIK.Huxley.UI.Controls.Factories;
using VALNEVIK.Huxley.Models.MYOBATO.WebControls.DhtmlCombo.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCustomerSalesHistorySummary : UIObject<IBusinessInsightsCustomerSalesHistorySummary>, IBusinessInsightsCustomerSalesHistorySummary
	{
		public UIBusinessInsightsCustomerSalesHistorySummary(IBusinessInsightsCustomerSalesHistorySummary summary)
			: base(summary) { }

		public string CustomerName
		{
			get { return BusinessObject.CustomerName; }
		}

		/// <summary>
		/// Nullable; both dates pass through as null when the wrapped summary has none.
		/// </summary>
		public DateTime? LastSaleDate
		{
			get { return BusinessObject.LastSaleDate; }
		}

		public DateTime? LastPayDate
		{
			get { return BusinessObject.LastPayDate; }
		}

		public int AvgDaysToPay
		{
			get { return BusinessObject.AvgDaysToPay; }
		}

		public decimal SalesCurrentFY
		{
			get { return BusinessObject.SalesCurrentFY; }
		}

		public decimal SalesPreviousFY
		{
			get { return BusinessObject.SalesPreviousFY; }
		}

	    /// <summary>
	    /// The two Decimal properties read through SalesCurrentFY and SalesPreviousFY, so they
	    /// always match those values and follow any change made to them.
	    /// </summary>
	    public decimal SalesCurrentFYDecimal
	    {
            get { return SalesCurrentFY; }
	    }

        public decimal SalesPreviousFYDecimal
        {
            get { return SalesPreviousFY; }
        }
	}
}
