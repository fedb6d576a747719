/*
 * Wraps one reportable transaction business object as a read-only row for a review list, passing
 * most fields straight through and deriving a few display values. Progress payments hide their
 * balance due, and the status and journal type become text. The lock-period test reads the company
 * preferences from Context. Through IUICheckable the row has a Checked flag and groups under its
 * supplier name.
 */
using System;
using VALNEVIK.Huxley.API.Compliance;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Utilities;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Purchases
{
	public class UIReportableTransactionsSummary : UIObject<IReportableTransactionsSummary>, IUICheckable
	{
		public UIReportableTransactionsSummary(IReportableTransactionsSummary reportableTransactions)
            : base(reportableTransactions)
		{
			// The row starts ticked when the transaction is marked for taxable payments reporting,
			// and a null marker counts as false. Checked is a plain auto property, so later ticks
			// are not written back to the business object.
			Checked = TaxablePaymentsReporting;
		}

		public int Id
		{
			get { return BusinessObject.Id; }
		}

		public string EventId
		{
			get
			{
				return BusinessObject.EventId;					
			}
		}

		public string SupplierName
		{
			get { return BusinessObject.SupplierName; }
		}

		public decimal Amount
		{
			get { return BusinessObject.Amount; }
		}

		public DateTime DateOccurred
		{
			get { return BusinessObject.DateOccurred; }
		}

		public bool DateOccurredIsPeriod13
		{
			get { return BusinessObject.DateOccurredIsPeriod13; }
		}
		public decimal? BalanceDue
		{
			get
			{
				// Progress payments get null instead of the business object's balance, so their
				// column stays blank. Every other type passes the balance through.
				return TransactionType != ReportableTransactionType.ProgressPayment ? BusinessObject.BalanceDue : default(decimal?);
			}
		}

		public decimal AppliedAmount
		{
			get { return BusinessObject.AppliedAmount; }
		}


		public DateTime? DateClosed
		{
			get { return BusinessObject.DateClosed; }
		}

		public string StatusText
		{
			get
			{

				// A null Status gives an empty string. With no Context, the text is looked up with
				// a null product profile, and the cast picks the IUIProductProfile overload for
				// that null.
				return Status != null ? (Context != null ? Status.GetLocalisedText(Context.ProductProfile): Status.GetLocalisedText((IUIProductProfile)null) ): "";

			}
		}

		public PurchaseRegisterStatus? Status
		{
			get { return BusinessObject.Status; }
		}

		public int? CardId
		{
			get { return BusinessObject.CardId; }
		}

		public string Memo
		{
			get { return BusinessObject.Memo; }
		}

		public bool IsBusinessEventAllowChange
		{
			get { return BusinessObject.IsBusinessEventAllowChange; }
		}

        public PurchaseRegisterType? PurchaseType
        {
            get { return BusinessObject.PurchaseType; }
        }

		#region Compliance

		public ReportableTransactionType TransactionType
		{
			get { return BusinessObject.TransactionType; }
		}

        public SourceJournalType JournalType
        {
            get { return BusinessObject.JournalType; }
        }

        public string JournalTypeText
        {
            get
            {
                // Maps each listed journal source to its two-letter code. Any value not listed
                // here gives an empty string.
                switch (JournalType)
                {
                    case SourceJournalType.Cash:
                        return "CD";
                    case SourceJournalType.Cashbook:
                        return "CR";
                    case SourceJournalType.General:
                        return "GJ";
                    case SourceJournalType.Inventory:
                        return "IJ";
                    case SourceJournalType.Purchases:
                        return "PJ";
                    case SourceJournalType.Sales:
                        return "SJ";
                    default:
                        return "";
                }
            }
        }

		public bool TaxablePaymentsReporting
		{
			get { return BusinessObject.TaxablePaymentsReporting ?? false; }
		}

		#endregion

		public bool IsHistorical
		{
			get { return BusinessObject.IsHistorical; }
		}

		public bool IsInLockPeriod
		{
            get
            {
                // When lock periods are switched off, no transaction counts as locked, whatever
                // its date.
                if (!Context.CompanyPreferences.LockPeriods)
                    return false;

                // Only the date part of the lock date is used, and it is compared with the full
                // DateOccurred. With a lock date of 30 June, a transaction at 29 June 15:00 is
                // locked, but one at 30 June 00:00 compares equal and is not. A null lock date
                // locks nothing.
                return Context.CompanyPreferences.LockDate != null && Context.CompanyPreferences.LockDate.Value.Date.CompareTo(DateOccurred) > 0;
            }
		}

		#region IUICheckable

		public string GroupLabel
		{
			get { return SupplierName; }
		}

		public bool Checked { get; set; }
		public bool ReadOnly { get; set; }

		#endregion
	}
}
