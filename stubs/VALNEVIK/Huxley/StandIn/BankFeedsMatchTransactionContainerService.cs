// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.BankFeeds;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The statement lines of the feeds linked to a ledger account, what has been approved
    /// against them, and the lines the stored rules propose.
    /// </summary>
    public class BankFeedsMatchTransactionContainerService : StandInService, IBankFeedsMatchTransactionContainerService
    {
        public BankFeedsMatchTransactionContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBankFeedsMatchTransactionContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Composite(objectSetVersions, null, null);
        }

        /// <summary>
        /// Lines of the account's feeds; a date range is applied when the filter carries one.
        /// </summary>
        public ICompositeObject<IBankFeedsMatchTransactionContainer> GetMatchTransactionsByAccountId(IEnumerable<IObjectSetVersion> objectSetVersions, IBankFeedsMatchTransactionFilter filter)
        {
            return Composite(objectSetVersions, filter?.AccountId, filter);
        }

        public ICompositeObject<IBankFeedsMatchTransactionContainer> ApproveTransaction(IEnumerable<IObjectSetVersion> objectSetVersions, int accountId, IEnumerable<IBankFeedApproveJournalLine> bankFeedJournalLines)
        {
            foreach (var line in bankFeedJournalLines)
            {
                Data.Save(SetType.BankFeedJournalLine, Record.Create<IBankFeedJournalLine>(new Dictionary<string, object>
                {
                    { nameof(IBankFeedJournalLine.BankFeedTransactionId), line.BankFeedTransactionId },
                    { nameof(IBankFeedJournalLine.JournalLineId), line.JournalLineId },
                    { nameof(IBankFeedJournalLine.BankFeedRuleId), line.BankFeedRuleId },
                }));
            }
            return Composite(objectSetVersions, accountId, null);
        }

        public void UnapproveTransaction(IEnumerable<IBankFeedJournalLine> bankFeedJournalLines)
        {
            foreach (var line in bankFeedJournalLines)
            {
                Data.Delete(SetType.BankFeedJournalLine, line.Id);
            }
        }

        public void HideTransactions(IEnumerable<int> bankFeedTransactionIds)
        {
            foreach (var id in bankFeedTransactionIds)
            {
                Data.Save(SetType.BankFeedTransaction, Record.Create<IBankFeedApproveJournalLine>(new Dictionary<string, object> { { "Id", id } }));
            }
        }

        public void UnhideTransactions(IEnumerable<int> bankFeedTransactionIds)
        {
            foreach (var id in bankFeedTransactionIds)
            {
                Data.Delete(SetType.BankFeedTransaction, id);
            }
        }

        /// <summary>
        /// For each open line of the account's feeds, the first of the given rules (by priority)
        /// that applies to it.
        /// </summary>
        public IEnumerable<IBankFeedMatchProposedLine> GetProposedTransactionsBasedOnRules(int accountId, int[] bankFeedRuleIds)
        {
            var rules = Data.List<IBankFeedRule>(SetType.BankFeedRule)
                .Where(r => bankFeedRuleIds == null || bankFeedRuleIds.Contains(r.Id))
                .OrderBy(r => r.Priority).ThenBy(r => r.Id).ToList();
            var approved = Approved().Select(a => a.BankFeedTransactionId).ToList();
            var proposed = new List<IBankFeedMatchProposedLine>();
            foreach (var line in Lines(accountId, null).Where(l => l.Status != FeedTransactionStatus.Hidden && !approved.Contains(l.BankFeedTransactionId)))
            {
                var rule = rules.FirstOrDefault(r => BankFeedRuleMatcher.Matches(r, line, accountId));
                if (rule != null)
                {
                    proposed.Add(Record.Create<IBankFeedMatchProposedLine>(new Dictionary<string, object>
                    {
                        { nameof(IBankFeedMatchProposedLine.BankFeedTransactionId), line.BankFeedTransactionId },
                        { nameof(IBankFeedMatchProposedLine.BankFeedRuleId), rule.Id },
                        { nameof(IBankFeedMatchProposedLine.BankFeedRuleType), rule.BankFeedRuleType },
                        { nameof(IBankFeedMatchProposedLine.CardId), rule.CardId },
                        { nameof(IBankFeedMatchProposedLine.Memo), rule.Memo },
                    }));
                }
            }
            return proposed;
        }

        private IEnumerable<IBankFeedTransactionLine> Lines(int? accountId, IBankFeedsMatchTransactionFilter filter)
        {
            var feeds = BankFeedProvider.Accounts(Data).Where(a => a.AccountId.HasValue && a.AccountId == accountId).Select(a => a.Id).ToList();
            return BankFeedProvider.Transactions(Data)
                .Where(t => feeds.Contains(t.BankFeedAccountId))
                .Where(t => filter?.StartDate == null || t.Date >= filter.StartDate)
                .Where(t => filter?.EndDate == null || t.Date <= filter.EndDate)
                .ToList();
        }

        private IEnumerable<IBankFeedJournalLine> Approved()
        {
            return Data.List<IBankFeedJournalLine>(SetType.BankFeedJournalLine);
        }

        private ICompositeObject<IBankFeedsMatchTransactionContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, IBankFeedsMatchTransactionFilter filter)
        {
            var feeds = BankFeedProvider.Accounts(Data).ToList();
            var lines = Lines(accountId, filter).ToList();
            var lineIds = lines.Select(l => l.BankFeedTransactionId).ToList();
            var container = Record.Create<IBankFeedsMatchTransactionContainer>(new Dictionary<string, object>
            {
                { nameof(IBankFeedsMatchTransactionContainer.BankFeedTransactionLines), lines },
                { nameof(IBankFeedsMatchTransactionContainer.BankFeedJournalLines), Approved().Where(a => lineIds.Contains(a.BankFeedTransactionId)).ToList() },
                { nameof(IBankFeedsMatchTransactionContainer.SelectedBankFeedAccount), accountId },
                // Feeds with lines waiting that are linked to no ledger account yet.
                { nameof(IBankFeedsMatchTransactionContainer.HasUnassociatedAccountWithBankTransaction),
                    feeds.Any(f => !f.AccountId.HasValue && BankFeedProvider.Transactions(Data).Any(t => t.BankFeedAccountId == f.Id)) },
            });
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
