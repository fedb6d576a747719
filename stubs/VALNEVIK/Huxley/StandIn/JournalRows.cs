// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The debit and credit rows of the recorded journal entries, one a line, as the transaction
    /// journal and find transactions show them.
    /// </summary>
    public static class JournalRows
    {
        public static IEnumerable<IFindTransactionDebitCredit> All(CompanyFileData data)
        {
            var accounts = data.List<IAccount>(SetType.AccountSet).ToDictionary(a => a.Id);
            foreach (var journal in data.List<IGeneralAccountingEvent>(SetType.GeneralAccountingEventSet).OrderBy(j => j.DateOccurred).ThenBy(j => j.Id))
            {
                foreach (var line in journal.Lines)
                {
                    accounts.TryGetValue(line.AccountId ?? 0, out var account);
                    var amount = Ledger.LineTotal(line);
                    yield return Record.Create<IFindTransactionDebitCredit>(new Dictionary<string, object>
                    {
                        { nameof(IFindTransactionDebitCredit.BusinessEventId), journal.Id },
                        { nameof(IFindTransactionDebitCredit.IsBusinessEventAllowChange), true },
                        { nameof(IFindTransactionDebitCredit.IsBusinessEventAllowDelete), true },
                        { nameof(IFindTransactionDebitCredit.EventIdentifier), journal.EventId },
                        { nameof(IFindTransactionDebitCredit.SourceJournal), SourceJournalType.General },
                        { nameof(IFindTransactionDebitCredit.Date), (System.DateTime?)journal.DateOccurred },
                        { nameof(IFindTransactionDebitCredit.IsPeriod13), journal.DateOccurredIs13Period },
                        { nameof(IFindTransactionDebitCredit.Account), account?.Identifier },
                        { nameof(IFindTransactionDebitCredit.AccountName), account?.AccountName },
                        { nameof(IFindTransactionDebitCredit.IsCredit), line.IsCredit },
                        { nameof(IFindTransactionDebitCredit.Debit), line.IsCredit ? (decimal?)null : amount },
                        { nameof(IFindTransactionDebitCredit.Credit), line.IsCredit ? amount : (decimal?)null },
                        { nameof(IFindTransactionDebitCredit.Memo), string.IsNullOrEmpty(line.Description) ? journal.Memo : line.Description },
                        { nameof(IFindTransactionDebitCredit.IsReversal), (bool?)journal.IsReversal },
                        { "AccountId", line.AccountId },
                    });
                }
            }
        }
    }
}
