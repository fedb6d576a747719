using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Framework.ComponentModel;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using System;
using System.ComponentModel;
using System.Linq;

namespace VALNEVIK.Huxley.UI.Model.Facades.FindTransactions
{
    /// <summary>
    /// UI Wrapper for Find Transactions Debit Credit Summary
    /// </summary>
    public class UIFindTransactionDebitCreditSummary : UIObject<IFindTransactionDebitCredit>
    {
        /// <summary>
        /// Cached once the user preferences can be read; it stays null until then, so a later read
        /// can still pick up the preference.
        /// </summary>
        private bool? _searchAccountsByName;

        /// <summary>Initializes a new instance of the <see cref="UIFindTransactionDebitCreditSummary" /> class.</summary>
        /// <param name="busObj">The business object.</param>
        public UIFindTransactionDebitCreditSummary(IFindTransactionDebitCredit busObj) : base(busObj)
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
		/// Source Journal
		/// </summary>
        public SourceJournalType JournalType => BusinessObject.SourceJournal;

        /// <summary>
		/// Date
		/// </summary>
        public DateTime? Date => BusinessObject.Date;

        /// <summary>
        /// Passed straight through from the business object for grid filtering or display.
        /// </summary>
        public bool IsPeriod13 => BusinessObject.IsPeriod13;

        /// <summary>
        /// Used to sort the transactions in a Date then Job then reference number descending to match the server.
        /// </summary>
        public string TransactionJournalSort
        {
            get
            {
                // A null reference number becomes empty so PadLeft below still works and produces
                // eight fill characters.
                string Key = ID ?? String.Empty;
                char FillChar = ' ';
                // Numeric references are zero-padded so they sort numerically as text, e.g. "42"
                // becomes "00000042", which sorts before "00000100".
                if (int.TryParse(ID, out int k))
                {
                    //make sure that no reference number is less than the shortest reference number alphabetically.
                    FillChar = '0';
                }

                // Example key for date 2024-03-05, SJ, reference 42, event 7:
                // "20240305SJ[00000042]0000000007". A missing date sorts as 00010101, first in the
                // list.
                return $"{(Date ?? DateTime.MinValue).ToString("yyyyMMdd")}{Src}[{Key.PadLeft(8, FillChar)}]{BusinessEventId.ToString().PadLeft(10, FillChar)}";
            }
        }

        /// <summary>
		/// Account
		/// </summary>
        public string Acct => BusinessObject.Account;

		/// <summary>
		/// Job
		/// </summary>
        public string Job
        {
            get
            {
                // An explicit job on the line takes priority over any job allocations.
                if (!string.IsNullOrEmpty(BusinessObject.Job))
                {
                    return BusinessObject.Job;
                }

                // A null or empty allocation list means no job is shown.
                if (BusinessObject.JobAllocations != null && BusinessObject.JobAllocations.Any())
                {
                    if (BusinessObject.JobAllocations.Count() > 1)
                    {
                        // Several allocations cannot be shown in one cell, so a fixed placeholder
                        // text is shown.
                        return "Selected...";
                    }

                    if (BusinessObject.JobAllocations.Count() == 1)
                    {
                        // A single allocation carries only a job id, so the job lookup is built to
                        // get its display number.
                        return BuildLookup<UIJobLookup, IJobLookup>(BusinessObject.JobAllocations.Single().JobId).JobNumber;
                    }
                }

                return null;
            }
        }

        /// <summary>
		/// IsCredit
		/// </summary>
        public bool IsCredit => BusinessObject.IsCredit;

		/// <summary>
		/// DebitAmount
		/// </summary>
        public decimal? DebitAmount => BusinessObject.Debit;

		/// <summary>
		/// DebitAmountForeign
		/// </summary>
        public decimal? DebitAmountForeign => BusinessObject.DebitForeign;

		/// <summary>
		/// CreditAmount
		/// </summary>
        public decimal? CreditAmount => BusinessObject.Credit;

		/// <summary>
		/// CreditAmountForeign
		/// </summary>
        public decimal? CreditAmountForeign => BusinessObject.CreditForeign;

        /// <summary>
        /// Currency Id
        /// </summary>
        public int? ForeignCurrencyId => BusinessObject.ForeignCurrencyId;

        /// <summary>
        /// IsForeignCurrency
        /// </summary>
        public bool IsForeignPayment => ForeignCurrencyId.HasValue;

        /// <summary>
        /// Foreign Currency Code.
        /// </summary>
        public string ForeignCurrencyCode => BusinessObject.ForeignCurrencyCode;

        /// <summary>
		/// IsVoid
		/// </summary>
        public bool IsVoid => BusinessObject.IsVoid;

        /// <summary>
		/// Memo
		/// </summary>
        public string Memo => BusinessObject.Memo;

        /// <summary>
		/// Payee
		/// </summary>
        public string Payee => BusinessObject.Payee;

		/// <summary>
		/// Returns the Memo if the transaction is a reversal otherwise returns the payee is the company prefs allow
		/// and falls back to the memo if the payee is empty
		/// </summary>
		[DisplayName("Name / Memo")]
        public string MemoText
        {
            get
            {
                // Reversals always show the memo. Otherwise the payee is shown only when a context
                // and company preferences exist, DisplayPayee is set and the payee is non-empty.
                string MemoText =
                    BusinessObject.IsReversal ?? false ? Memo :
                        Context is not null && Context.CompanyPreferences is not null && Context.CompanyPreferences.DisplayPayee && !string.IsNullOrEmpty(Payee)
                        ? Payee
                        : Memo;

                //If the memo was null then the description is blank so we need to fallback to the payee in that case
                return string.IsNullOrEmpty(MemoText)
                       ? Payee
                       : MemoText;
            }
        }

        /// <summary>
		/// SearchAccountsByName
		/// </summary>
        private bool SearchAccountsByName
        {
            get
            {
                // Stays unresolved, and reads as false, while there is no context or user
                // preferences, so the account number is shown as well.
                if (_searchAccountsByName is null && Context is not null && Context.UserPreferences is not null)
                {
                    _searchAccountsByName = Context.UserPreferences.SearchAccountsByName;
                }

                return _searchAccountsByName ?? false;
            }
        }

		/// <summary>
		/// AcctWithName
		/// </summary>
		[DisplayName("Account / Name")]
        public string AcctWithName => SearchAccountsByName ? BusinessObject.AccountName : $"{BusinessObject.Account}   {BusinessObject.AccountName}";

        /// <summary>
        /// Payee Memo (used by reports)
        /// </summary>
        public string PayeeMemo => !string.IsNullOrEmpty(Payee)
                                   ? Payee
                                   : Memo;

        /// <summary>
        /// Passed straight through from the business object.
        /// </summary>
        public bool IsSystem => BusinessObject.IsSystem;

        /// <summary>
        /// The setter writes back to the business object, so a change made from the grid reaches
        /// the underlying entity.
        /// </summary>
        public bool HasAttachments
        {
            get => BusinessObject.HasAttachments;
            set => BusinessObject.HasAttachments = value;
        }
    }
}
