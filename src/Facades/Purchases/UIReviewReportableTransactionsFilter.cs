/*
 * Holds the user's choices for reviewing reportable transactions and copies them into a DTO
 * through ConvertToDTO. Most setters store a value only when it changed and then raise a
 * property-changed notice. The three boolean ReportableOptions properties work as a radio group
 * over one enum. UpdateFilter sets both dates to a July-to-June year in one step.
 */
using System;

using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

using VALNEVIK.Huxley.UI.Model.Interfaces;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Purchases
{
    public class UIReviewReportableTransactionsFilter : UIObject<IUIReviewReportableTransactionsFilter>
    {
        private DateTime? _fromDate;
        private DateTime? _toDate;
        private UICard _card;
        /// <summary>
        /// A new filter shows only reportable transactions until the user picks another option.
        /// </summary>
        private ReportableTransactionOptions _reportableOptions = ReportableTransactionOptions.Only;

        public DateTime? FromDate
        {
            get { return _fromDate; }
            set
            {
                if (_fromDate != value)
                {
                    _fromDate = value;
                    InvokeUIPropertyChanged("FromDate");
                }
            }
        }

        public DateTime? ToDate
        {
            get { return _toDate; }
            set
            {
                if (_toDate != value)
                {
                    _toDate = value;
                    InvokeUIPropertyChanged("ToDate");
                }
            }
        }

		public UICard Card
		{
			get { return _card; }
			set
			{
				if (_card != value)
				{
                    _card = value;

					// Picking a card narrows the supplier option to that supplier. Clearing the
					// card leaves the supplier option as it was.
					if (value != null)
					{
						ReportSupplierOptions = ReportSupplierOptions.OnlyThisSupplier;
					}

					InvokeUIPropertyChanged("Card");
				}
			}
		}

        public ReportableTransactionOptions ReportableOptions
        {
            get { return _reportableOptions; }
            set
            {
                if (_reportableOptions != value)
                {
                    _reportableOptions = value;
                    InvokeUIPropertyChanged("ReportableOptions");
                }
            }
        }

        public bool ReportableOptionsAll
        {
            get { return ReportableOptions == ReportableTransactionOptions.All; }
            set
            {
                // Setting false does nothing, so unticking one radio button cannot leave the
                // filter with no option. Setting true switches the enum, and the notice raised is
                // for ReportableOptions, not for this property.
                if (ReportableOptions != ReportableTransactionOptions.All)
                    if (value)
                        ReportableOptions = ReportableTransactionOptions.All;
            }
        }

        public bool ReportableOptionsOnly
        {
            get { return ReportableOptions == ReportableTransactionOptions.Only; }
            set
            {
                if (ReportableOptions != ReportableTransactionOptions.Only)
                    if (value)
                        ReportableOptions = ReportableTransactionOptions.Only;
            }
        }

        public bool ReportableOptionsNot
        {
            get { return ReportableOptions == ReportableTransactionOptions.Not; }
            set
            {
                if (ReportableOptions != ReportableTransactionOptions.Not)
                    if (value)
                        ReportableOptions = ReportableTransactionOptions.Not;
            }
        }

		public ReportSupplierOptions ReportSupplierOptions { get; set; }

		private bool _showUnpaidPurchases;
		public bool ShowUnpaidPurchases
		{
			get { return _showUnpaidPurchases; }
			set
			{
				if (_showUnpaidPurchases != value)
				{
				    _showUnpaidPurchases = value;
					InvokeUIPropertyChanged("ShowPurchasesWithoutPayments");
				}
			}
		}

        public virtual void UpdateFilter(int year)
        {
            // Both date setters run while the suppress flag is set. Both names are then raised
            // again once the flag is cleared, even when a date was unchanged and its setter raised
            // nothing.
            SuppressUIPropertyChanged = true;

            // For year 2024 the range starts on 1 July 2023 and ends at whatever GetMonthEnd gives
            // for 1 June 2024. The year passed in is therefore the year the range ends in.
            FromDate = new DateTime(year - 1, 7, 1);
            ToDate = new DateTime(year, 6, 1).GetMonthEnd(true);

            SuppressUIPropertyChanged = false;

            // Both dates are announced after the update.
            InvokeUIPropertyChanged("FromDate");
            InvokeUIPropertyChanged("ToDate");
        }

	    public IReviewReportableTransactionsFilter ConvertToDTO()
	    {
	        // Builds a snapshot of the current values, so later edits to the filter do not change
	        // a DTO already built. A null card gives a null CardId.
	        return new ReviewReportableTransactionsFilterDTO
	                   {
	                       CardId = Card == null ? (int?)null : Card.Id,
	                       FromDate = FromDate,
	                       ToDate = ToDate,
	                       ReportSupplierOptions = ReportSupplierOptions,
	                       ReportableTransactions = ReportableOptions,
	                       ShowUnpaidPurchases = ShowUnpaidPurchases
	                   };
	    }
    }
}
