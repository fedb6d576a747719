using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;
using System.ComponentModel;

namespace VALNEVIK.Huxley.UI.Model.Facades.FindTransactions
{
    /// <summary>
    /// UI Wrapper for Find Transactions Charges Payment Summary
    /// </summary>
    public class UIFindTransactionChargesPaymentsSummary : UIObject<IFindTransactionChargesPayments>
    {
        /// <summary>Initializes a new instance of the <see cref="UIFindTransactionChargesPaymentsSummary" /> class.</summary>
        /// <param name="busObj">The business object.</param>
        public UIFindTransactionChargesPaymentsSummary(IFindTransactionChargesPayments busObj) : base(busObj)
        {
        }

        /// <summary>
		/// Business Event Identifier
		/// </summary>
        public int BusinessEventId => BusinessObject.BusinessEventId;

        /// <summary>
        /// Business Event is editable
        /// </summary>
        public bool IsBusinessEventAllowChange => BusinessObject.IsBusinessEventAllowChange;

        /// <summary>
        /// Business Event deleteable flag
        /// </summary>
        public bool IsBusinessEventAllowDelete => BusinessObject.IsBusinessEventAllowDelete;

        /// <summary>
		/// Transaction Identifier
		/// </summary>
        [DisplayName("Reference No.")]
        public string ID => BusinessObject.EventIdentifier;

        /// <summary>
        /// Source Journal
        /// </summary>
        public string Src => (BusinessObject.SourceJournal) switch
        {
            SourceJournalType.CashDisbursement => "CD",
            SourceJournalType.CashReceipt => "CR",
            SourceJournalType.General => "GJ",
            SourceJournalType.InvoiceJournal => "IJ",
            SourceJournalType.PurchaseJournal => "PJ",
            SourceJournalType.SaleJournal => "SJ",
            _ => "",
        };

        /// <summary>
		/// Date
		/// </summary>
        public System.DateTime? Date => BusinessObject.Date;

        /// <summary>
		/// Account
		/// </summary>
        public string Acct => BusinessObject.Account;

        /// <summary>
		/// Job
		/// </summary>
        public string Job => BusinessObject.Job;

        /// <summary>
		/// Charges
		/// </summary>
        public decimal? Charges => BusinessObject.Charges;
        /// <summary>
        /// Zero is shown as an empty grid cell rather than 0.00, so only non-zero charges appear; a
        /// null Charges stays null because null != 0 is true and null is returned.
        /// </summary>
        public decimal? GridColCharges => Charges != 0 ? Charges : null;

		/// <summary>
		/// Payments
		/// </summary>
        public decimal? Payments => BusinessObject.Payments;
        /// <summary>
        /// Same rule as charges: a zero payment becomes null so the grid cell is blank, and a null
        /// payment passes through unchanged.
        /// </summary>
        public decimal? GridColPayments => Payments != 0 ? Payments : null;

        /// <summary>
		/// Foreign Charges
		/// </summary>
        public decimal? ChargesForeign => BusinessObject.ChargesForeign;
        /// <summary>
        /// Foreign charges follow the same blank-on-zero rule, so a home-currency row whose foreign
        /// amount is 0 shows nothing in that column.
        /// </summary>
        public decimal? GridColChargesForeign => ChargesForeign != 0 ? ChargesForeign : null;

        /// <summary>
		/// Foreign Payments
		/// </summary>
        public decimal? PaymentsForeign => BusinessObject.PaymentsForeign;
        /// <summary>
        /// Foreign payments are blanked on zero like the other amount columns; the unfiltered
        /// PaymentsForeign stays available for totals and reports.
        /// </summary>
        public decimal? GridColPaymentsForeign => PaymentsForeign != 0 ? PaymentsForeign : null;

        /// <summary>
		/// Foreign Currency Identifier
		/// </summary>
        public int? CurrencyId => BusinessObject.CurrencyId;

        /// <summary>
		/// Foreign Currency Code
		/// </summary>
        public string CurrencyCode => BusinessObject.CurrencyCode;

        /// <summary>
		/// Memo
		/// </summary>
        public string Memo => BusinessObject.Memo;

        /// <summary>
		/// Payee
		/// </summary>
        public string Payee => BusinessObject.Payee;

        /// <summary>
        /// Payee Memo
        /// </summary>
        public string PayeeMemo => !string.IsNullOrEmpty(Payee)
                                   ? Payee.ReplaceCRLFWithSpace()
                                   : Memo;

        /// <summary>
		/// Flag to indicate if the transaction is a foreign Payment
		/// </summary>
        public bool IsForeignPayment => CurrencyId.HasValue;
    }
}
