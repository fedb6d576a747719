/*
 * Carries one bank feed statement line for the UI: the feed transaction, its match and
 * journal-line views, a proposed line, an approved journal line and a sequence of suggested
 * matches, with no logic.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;

namespace VALNEVIK.Huxley.UI.Model.Facades.BankFeeds
{
    public class BankFeedStatementLine : IBankFeedStatementLine
    {
        public IBankFeedTransactionLine BankTransactionLine { get; set; }

        public IMatchBankTransactionsWithJournalLines MatchBankTransactionsWithJournalLine { get; set; }

        public VALNEVIK.Huxley.API.BankFeeds.IBankFeedMatchJournalLine JournalLine { get; set; }

        public IBankFeedMatchProposedLine ProposedLine { get; set; }

        public IBankFeedJournalLine ApprovedBankFeedJournalLine { get; set; }

        public IEnumerable<int> SuggestedMatches { get; set; }
    }
}
