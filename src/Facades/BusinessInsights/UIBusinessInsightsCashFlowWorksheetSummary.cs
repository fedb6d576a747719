/*
 * Read-write UI wrapper over one cash-flow worksheet summary row. Every property gets and sets the
 * same-named member of the wrapped object, so edits go straight to it, with no change notification
 * or validation in this class.
 */
using System;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.BusinessInsights {
	public class UIBusinessInsightsCashFlowWorksheetSummary : UIObject<IBusinessInsightsCashFlowWorksheetSummary>, IBusinessInsightsCashFlowWorksheetSummary {
		public UIBusinessInsightsCashFlowWorksheetSummary(IBusinessInsightsCashFlowWorksheetSummary summary) : base(summary) { }

		public DateTime Date {
			get { return BusinessObject.Date; }
			set { BusinessObject.Date = value; }
		}

		public string Description {
			get { return BusinessObject.Description; }
			set { BusinessObject.Description = value; }
		}

		/// <summary>
		/// Amount, CashAvailable, MoneyIn and MoneyOut are nullable, and null passes through
		/// unchanged in both directions; Date and DueDate always carry a value.
		/// </summary>
		public decimal? Amount {
			get { return BusinessObject.Amount; }
			set { BusinessObject.Amount = value; }
		}

		public decimal? CashAvailable {
			get { return BusinessObject.CashAvailable; }
			set { BusinessObject.CashAvailable = value; }
		}

		public DateTime DueDate {
			get { return BusinessObject.DueDate; }
			set { BusinessObject.DueDate = value; }
		}

		public decimal? MoneyIn {
			get { return BusinessObject.MoneyIn; }
			set { BusinessObject.MoneyIn = value; }
		}

		public decimal? MoneyOut {
			get { return BusinessObject.MoneyOut; }
			set { BusinessObject.MoneyOut = value; }
		}
	}
}
