/*
 * Flattens a journal transaction into one row per journal line. A caller sets LineIndex to pick a
 * line from the inherited JournalLines, and the line-level properties read account, job,
 * description and amount from that nominated line. The nominated line is cached after lookup, and
 * the cache is cleared whenever LineIndex changes. When no line exists at the index, these
 * properties fall back to null, an empty string, zero or false.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.CashTransactions
{
    using System;
    using System.Linq;
    using Core = VALNEVIK.Huxley.API;
    using CoreEntities = VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Events;
    using VALNEVIK.Huxley.UI.Core;
    using VALNEVIK.Huxley.UI.Framework.Attributes;
    using VALNEVIK.Huxley.UI.Model.Facades.CashTransactions.String_Formats;
    using VALNEVIK.Huxley.UI.Framework.Model;
    using VALNEVIK.Huxley.UI.Resources;

    public class UIJournalTransactionFlat : UIJournalTransaction
    {
        private UIJournalTransactionLine nominatedLine;
        /// <summary>
        ///     Creates a new instance of the UIJournalTransaction class.
        /// </summary>
        /// <param name="journalTransaction">The business object.</param>
        public UIJournalTransactionFlat(CoreEntities.IJournalTransaction journalTransaction) : base(journalTransaction)
        {
            this.RecapDisplayType = RecapDisplayType.Local;
        }

        /// <summary>
        /// Gets the group text made of the journal type, event identifier and description.
        /// </summary>
        public string GroupId
        {
            get
            {
                // Reads type, event identifier and description from the nominated line's parent,
                // not from this transaction; for example, type General, identifier "J1" and
                // description "Rent" give "General, J1 Rent".
                return string.Format("{0}, {1} {2}", NominatedLine.JournalParent.JournalType.ToString(), NominatedLine.JournalParentEventIdentifier, NominatedLine.JournalParent.Description);
            }
        }

        /// <summary>
        /// Starts at int.MinValue, so until a caller sets an index, no line is found and every line
        /// property returns its fallback.
        /// </summary>
        private int _lineIndex = int.MinValue;
        public int LineIndex
        {
            get
            {
                return _lineIndex;
            }
            set
            {
                _lineIndex = value;
                // Drops the cached line so the next read looks it up again at the new index.
                nominatedLine = null;
            }
        }

        public RecapDisplayType RecapDisplayType { get; set; }

        private UIJournalTransactionLine NominatedLine
        {
            // ElementAtOrDefault gives null for a negative or out-of-range index, such as index 3
            // on a two-line journal. A null result is not cached, so it is looked up again on each
            // read.
            get { return nominatedLine ?? (nominatedLine = JournalLines.ElementAtOrDefault(LineIndex)); }
        }

        public VALNEVIK.Huxley.UI.Model.Facades.Accounts.UIAccount LineAccount
        {
            get
            {
                if (NominatedLine != null)
                    return NominatedLine.Account;
                return null;
            }
        }

        public String LineAccountText
        {
            get
            {
                // Joins the display text and the account name with a space; it is empty when there
                // is no line or the line has no account.
                if (NominatedLine != null && NominatedLine.Account != null)
                    return NominatedLine.Account.DisplayAccountText + " " + NominatedLine.Account.AccountName;
                return string.Empty;
            }
        }

        public String LineDescription
        {
            get
            {
                if (NominatedLine != null)
                    return NominatedLine.Description;
                return string.Empty;
            }
        }

        public VALNEVIK.Huxley.UI.Model.Facades.Jobs.UIJob LineJob
        {
            get
            {
                if (NominatedLine != null)
                    return NominatedLine.Job;
                return null;
            }
        }
        public String JobName
        {
            get
            {
                if (NominatedLine != null && NominatedLine.Job != null)
                    return NominatedLine.Job.JobName;
                return string.Empty;
            }
        }

        public String JobNumber
        {
            get
            {
                if (NominatedLine != null && NominatedLine.Job != null)
                    return NominatedLine.Job.JobNumber;
                return string.Empty;
            }
        }

        [MultiCurrencyAmountMapping(typeof(UIJournalTransactionLine), "Amount")]
        public decimal LineAmount
        {
            get
            {
                if (NominatedLine != null)
                    return NominatedLine.Amount;
                return 0M;
            }
        }

        public bool LineIsCredit
        {
            get
            {
                return NominatedLine != null && NominatedLine.IsCredit;
            }
        }

        [MultiCurrencyAmountMapping(typeof(UIJournalTransactionLine), "Amount")]
        public decimal? LineDebit
        {
            get
            {
                // With no nominated line, LineIsCredit is false, so this returns 0 while
                // LineCredit returns null.
                return LineIsCredit ? (decimal?)null : LineAmount;
            }
        }

        public decimal? LocalLineDebit
        {
            get
            {
                return LineIsCredit ?  (decimal?)null : LocalValue(LineAmount);
            }
        }

        /// <summary>
        /// Returns the amount unchanged, so the local debit and credit columns match LineDebit and
        /// LineCredit.
        /// </summary>
        private decimal? LocalValue(decimal lineAmount)
        {
            return lineAmount;
        }

        public new string EventIdentifier
        {
            get
            {
                // A null or empty identifier is shown as the localized auto-increment text instead
                // of a blank.
                if (string.IsNullOrEmpty(base.EventIdentifier))
                {
                    return Languages.Enum_Transactions_AutoIncrement;
                }
                return base.EventIdentifier;
            }
        }

        [MultiCurrencyAmountMapping(typeof(UIJournalTransactionLine), "Amount")]
        public decimal? LineCredit
        {
            get
            {
                // This is the mirror of LineDebit: it holds the amount only for credit lines and
                // is null otherwise.
                return LineIsCredit ? (decimal?)LineAmount : (decimal?)null;
            }
        }

        public decimal? LocalLineCredit
        {
            get
            {
                return LineIsCredit ? LocalValue(LineAmount) : (decimal?)null;
            }
        }
    }
}
