/*
 * Exposes a journal line summary as a grid row whose values are read from the business object on
 * each access. Checked and ReadOnly are plain state on the wrapper that backs the IUICheckable
 * selection.
 */
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
	public class UIBankFeedsFindTransactionJournalLineSummary : UIObject<IBankFeedsFindTransactionJournalLineSummary>, IUICheckable
	{
		public UIBankFeedsFindTransactionJournalLineSummary(IBankFeedsFindTransactionJournalLineSummary journalLine) : base(journalLine) { }

		public int JournalLineId { get { return BusinessObject.JournalLineId; } }

		public int? BusinessEventId { get { return BusinessObject.BusinessEventId; } }

		public string EventId { get { return BusinessObject.EventId; } }

		public int? AccountId { get { return BusinessObject.AccountId; } }

		public DateTime? DateOccurred { get { return BusinessObject.DateOccurred; } }

		public string Description { get { return BusinessObject.Description; } }

		public int? JobId { get { return BusinessObject.JobId; } }

		public decimal Amount { get { return BusinessObject.Amount; } }

		/// <summary>
		/// These three are private and never read in this class, so bindings cannot see credit,
		/// cleared or reconciled-date values.
		/// </summary>
		private bool IsCredit { get { return BusinessObject.IsCredit; } }

		private bool IsClearedForReconciliation { get { return BusinessObject.Cleared; } }

		private DateTime? ReconciledDate { get { return BusinessObject.ReconciledDate; } }

		/// <summary>
		/// Auto-properties default to false and raise no change notification when set.
		/// </summary>
		public bool Checked { get; set; }

		public bool ReadOnly { get; set; }
	}
}
