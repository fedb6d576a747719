/*
 * Wraps a supplier purchase history summary for the UI. It passes through name, last purchase and
 * payment dates, average days to pay, and purchase totals for the current and previous financial
 * years.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Audit;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using System;
using VALNEVIK.Huxley.UI.Controls.Factories;
using VALNEVIK.Huxley.Models.MYOBATO.WebControls.DhtmlCombo.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsSupplierPurchaseHistorySummary : UIObject<IBusinessInsightsSupplierPurchaseHistorySummary>, IBusinessInsightsSupplierPurchaseHistorySummary
	{
		public UIBusinessInsightsSupplierPurchaseHistorySummary(IBusinessInsightsSupplierPurchaseHistorySummary summary)
			: base(summary) { }

		public string SupplierName
		{
			get { return BusinessObject.SupplierName; }
		}

		/// <summary>
		/// Nullable dates pass through unchanged, including null.
		/// </summary>
		public DateTime? LastPurchaseDate
		{
			get { return BusinessObject.LastPurchaseDate; }
		}

		public DateTime? LastPayDate
		{
			get { return BusinessObject.LastPayDate; }
		}

		public int AvgDaysToPay
		{
			get { return BusinessObject.AvgDaysToPay; }
		}

		/// <summary>
		/// The two Decimal properties read through PurchasesCurrentFY and PurchasesPreviousFY,
		/// declared below, so they always return the same values.
		/// </summary>
		public decimal PurchasesCurrentFYDecimal
		{
			get { return PurchasesCurrentFY; }
		}

		public decimal PurchasesPreviousFYDecimal
		{
			get { return PurchasesPreviousFY; }
		}

		public decimal PurchasesCurrentFY
		{
			get { return BusinessObject.PurchasesCurrentFY; }
		}

		public decimal PurchasesPreviousFY
		{
			get { return BusinessObject.PurchasesPreviousFY; }
		}
	}
}
