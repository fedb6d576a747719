/*
 * Wraps a customers owing summary for one invoice. It passes through the customer and invoice
 * identifiers, dates, balance, overdue days and cached amount. It adds BalanceDecimal as an alias
 * of Balance.
 */
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Audit;
using VALNEVIK.Huxley.UI.Controls.Factories;
using VALNEVIK.Huxley.Models.MYOBATO.WebControls.DhtmlCombo.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsCustomersOwingSummary : UIObject<IBusinessInsightsCustomersOwingSummary>, IBusinessInsightsCustomersOwingSummary
	{
		public UIBusinessInsightsCustomersOwingSummary(IBusinessInsightsCustomersOwingSummary summary)
			: base(summary) { }

		public string CustomerName
		{
			get { return BusinessObject.CustomerName; }
		}

		public int CustomerDataRecordId
		{
			get { return BusinessObject.CustomerDataRecordId; }
		}

		public string InvoiceNumber
		{
			get { return BusinessObject.InvoiceNumber; }
		}

		/// <summary>
		/// DueDate and DateOccurred are non-nullable, unlike InvoiceID, CachedAmount and AccountId
		/// below, which pass null through unchanged.
		/// </summary>
		public DateTime DueDate
		{
			get { return BusinessObject.DueDate; }
		}

		public DateTime DateOccurred
		{
            get { return BusinessObject.DateOccurred; }
		}

        public decimal Balance
		{
			get { return BusinessObject.Balance; }
		}

        /// <summary>
        /// Reads through Balance, so it always returns the same value as Balance.
        /// </summary>
        public decimal BalanceDecimal
        {
            get { return Balance; }
        }

		public int OverdueDays
		{
			get { return BusinessObject.OverdueDays; }
		}

		/// <summary>
		/// Nullable; no value is substituted when the wrapped summary has none.
		/// </summary>
		public int? InvoiceID
		{
			get { return BusinessObject.InvoiceID; }
		}

		public decimal? CachedAmount
		{
			get { return BusinessObject.CachedAmount; }
		}

		public int? AccountId
		{
			get { return BusinessObject.AccountId; }
		}
	}
}
