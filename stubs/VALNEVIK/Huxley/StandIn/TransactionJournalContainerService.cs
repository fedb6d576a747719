// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The journal rows of an account, filtered by date, journal, number, amount and memo.
    /// </summary>
    public class TransactionJournalContainerService : AccountsContainerService<ITransactionJournalContainer>, ITransactionJournalContainerService
    {
        public TransactionJournalContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override ITransactionJournalContainer Load(int? id)
        {
            var container = new TransactionJournalContainer();
            foreach (var row in JournalRows.All(Data).Where(r => !id.HasValue || id.Value == 0 || Record.Get<int?>(r, "AccountId") == id.Value))
            {
                container.Transactions.Add(row);
            }
            return container;
        }

        public ICompositeObject<ITransactionJournalContainer> GetTransactionsByAccount(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId, DateTime? dateFrom, DateTime? dateTo, SourceJournalType? sourceJournalType, string eventIdFrom, string eventIdTo, decimal? amountFrom, decimal? amountTo, string memo, Period13Options period13Options)
        {
            var container = new TransactionJournalContainer();
            foreach (var row in JournalRows.All(Data).Where(r => Matches(r, accountId, dateFrom, dateTo, sourceJournalType, eventIdFrom, eventIdTo, amountFrom, amountTo, memo)))
            {
                container.Transactions.Add(row);
            }
            return Compose(objectSetVersions, container);
        }

        private static bool Matches(IFindTransactionDebitCredit row, int? accountId, DateTime? dateFrom, DateTime? dateTo, SourceJournalType? sourceJournalType, string eventIdFrom, string eventIdTo, decimal? amountFrom, decimal? amountTo, string memo)
        {
            var amount = row.Debit ?? row.Credit ?? 0m;
            return (!accountId.HasValue || Record.Get<int?>(row, "AccountId") == accountId)
                && (!dateFrom.HasValue || row.Date >= dateFrom.Value.Date)
                && (!dateTo.HasValue || row.Date <= dateTo.Value.Date)
                && (!sourceJournalType.HasValue || row.SourceJournal == sourceJournalType.Value)
                && (string.IsNullOrEmpty(eventIdFrom) || string.CompareOrdinal(row.EventIdentifier, eventIdFrom) >= 0)
                && (string.IsNullOrEmpty(eventIdTo) || string.CompareOrdinal(row.EventIdentifier, eventIdTo) <= 0)
                && (!amountFrom.HasValue || amount >= amountFrom.Value)
                && (!amountTo.HasValue || amount <= amountTo.Value)
                && (string.IsNullOrEmpty(memo) || (row.Memo ?? string.Empty).IndexOf(memo, StringComparison.OrdinalIgnoreCase) >= 0);
        }

        public IDictionary<string, int> GetAttachmentCount(string relationshipKey, IEnumerable<string> transactionUids)
        {
            return InTrayContainerService.CountDocuments(Data, relationshipKey, transactionUids);
        }
    }
}
