/*
 * Wraps a suppliers owed summary for one bill. It passes through the supplier and bill
 * identifiers, dates, balance, overdue days, cached amount and account ID. Every property reads
 * the wrapped object on each access.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.BusinessRules;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Audit;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Controls.Factories;
using VALNEVIK.Huxley.Models.MYOBATO.WebControls.DhtmlCombo.Enums;
using VALNEVIK.Huxley.UI.API.Base.ActionHandler;
using VALNEVIK.Huxley.UI.API.Base.UIActionMenu;

namespace VALNEVIK.Huxley.UI.Model.Facades.Accounts
{
	public class UIBusinessInsightsSuppliersOwedSummary : UIObject<IBusinessInsightsSuppliersOwedSummary>, IBusinessInsightsSuppliersOwedSummary
	{
		public UIBusinessInsightsSuppliersOwedSummary(IBusinessInsightsSuppliersOwedSummary summary)
			: base(summary) { }

		/// <summary>
		/// Non-nullable, unlike BillID and AccountId, which may be null.
		/// </summary>
		public int SupplierDataRecordId
		{
			get { return BusinessObject.SupplierDataRecordId; }
		}

		public string SupplierName
		{
			get { return BusinessObject.SupplierName; }
		}

		public string InvoiceNumber
		{
			get { return BusinessObject.InvoiceNumber; }
		}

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
		/// Passed through as reported by the wrapped summary; it is not derived here from DueDate.
		/// </summary>
		public int OverdueDays
		{
			get { return BusinessObject.OverdueDays; }
		}

        /// <summary>
        /// Nullable; null passes through unchanged.
        /// </summary>
        public int? BillID
        {
            get { return BusinessObject.BillID; }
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
