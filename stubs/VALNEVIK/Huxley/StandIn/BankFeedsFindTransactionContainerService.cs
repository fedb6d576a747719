// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The account's journal lines not yet reconciled, narrowed by amount, date and side, for
    /// matching a bank feed line to an entry already recorded.
    /// </summary>
    public class BankFeedsFindTransactionContainerService : StandInService, IBankFeedsFindTransactionContainerService
    {
        public BankFeedsFindTransactionContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBankFeedsFindTransactionContainer> GetUnreconciledJournalTransactions(IEnumerable<IObjectSetVersion> objectSetVersions, IBankFeedsFindTransactionFilter filter)
        {
            var lines = Ledger.Lines(Data)
                .Where(l => !l.ReconciledDate.HasValue && l.EventNumber != null)
                .Where(l => filter?.AccountId == null || l.AccountId == filter.AccountId)
                .Where(l => filter?.FromAmount == null || l.Amount >= filter.FromAmount)
                .Where(l => filter?.ToAmount == null || l.Amount <= filter.ToAmount)
                .Where(l => filter?.FromDate == null || l.Date >= filter.FromDate)
                .Where(l => filter?.ToDate == null || l.Date <= filter.ToDate)
                .Where(l => filter?.IsCredit == null || l.IsCredit == filter.IsCredit)
                .Select(l => Record.Create<IBankFeedsFindTransactionJournalLineSummary>(new Dictionary<string, object>
                {
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.JournalLineId), l.Id },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.BusinessEventId), (int?)l.EventId },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.EventId), l.EventNumber },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.AccountId), (int?)l.AccountId },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.DateOccurred), (System.DateTime?)l.Date },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.Description), l.Memo },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.Amount), l.Amount },
                    { nameof(IBankFeedsFindTransactionJournalLineSummary.IsCredit), l.IsCredit },
                }))
                .ToList();
            return CompositeBuilder.Build<IBankFeedsFindTransactionContainer>(CompanyFile, objectSetVersions, new BankFeedsFindTransactionContainer { JournalLineSummaries = lines }, false, out _);
        }

        public ICompositeObject<IBankFeedsFindTransactionContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetUnreconciledJournalTransactions(objectSetVersions, null);
        }

        public ICompositeObject<IBankFeedsFindTransactionContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetUnreconciledJournalTransactions(objectSetVersions, null);
        }

        public ICompositeObject<IBankFeedsFindTransactionContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetUnreconciledJournalTransactions(objectSetVersions, new BankFeedsFindTransactionFilterDTO { AccountId = id });
        }

        public bool ProcessContainer(IBankFeedsFindTransactionContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Enumerable.Empty<IValidationResult>();
            return true;
        }

        public void ProcessContainer(IBankFeedsFindTransactionContainer container)
        {
        }
    }
}
