/*
 * Defines the match states of a bank feed line, and a statement line that links a bank transaction
 * to its matched, proposed or approved journal lines. A UI view of the line adds its status,
 * matched date, and deposit or withdrawal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;

namespace VALNEVIK.Huxley.UI.Model.Facades.Banking
{
    /// <summary>
    /// No values are set, so Approved is 0 and a default MatchStatus reads as Approved, not
    /// Unmatched.
    /// </summary>
    public enum MatchStatus
    {
        Approved,
        Unmatched,
        Matched,
        Hidden,
        Approving
    }

    public interface IBankFeedStatementLine
    {
        IBankFeedTransactionLine BankTransactionLine { get; }
        IMatchBankTransactionsWithJournalLines MatchBankTransactionsWithJournalLine { get; set; }
        IBankFeedMatchJournalLine JournalLine { get; set; }
        IBankFeedMatchProposedLine ProposedLine { get; set; }
        IBankFeedJournalLine ApprovedBankFeedJournalLine { get; set; }
        IEnumerable<int> SuggestedMatches { get; set; }
    }

    public interface IUIBankFeedStatementLine
    {
        MatchStatus MatchStatus { get; }
        DateTime? MatchedDate { get; }
        bool IsCredit { get; }
        /// <summary>
        /// Deposit and Withdrawal are both nullable, so a line can leave either of them unset.
        /// </summary>
        decimal? Deposit { get; }
        decimal? Withdrawal { get; }
    }
}
