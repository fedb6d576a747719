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
    /// The debit and credit rows of the posted ledger lines, one a line, as the transaction
    /// journal and find transactions show them.
    /// </summary>
    public static class JournalRows
    {
        /// <summary>
        /// The journal the journal screens name for an entry the ledger tags otherwise: spend
        /// money is a cash disbursement; sales, purchases and inventory have journals of their own.
        /// </summary>
        private static readonly Dictionary<SourceJournalType, SourceJournalType> Journals = new Dictionary<SourceJournalType, SourceJournalType>
        {
            { SourceJournalType.CashExpense, SourceJournalType.CashDisbursement },
            { SourceJournalType.Sales, SourceJournalType.SaleJournal },
            { SourceJournalType.Purchases, SourceJournalType.PurchaseJournal },
            { SourceJournalType.Inventory, SourceJournalType.InvoiceJournal },
        };

        public static IEnumerable<IFindTransactionDebitCredit> All(CompanyFileData data)
        {
            var accounts = data.List<IAccount>(SetType.AccountSet).ToDictionary(a => a.Id);
            foreach (var line in Ledger.Lines(data))
            {
                accounts.TryGetValue(line.AccountId, out var account);
                yield return Record.Create<IFindTransactionDebitCredit>(new Dictionary<string, object>
                {
                    { nameof(IFindTransactionDebitCredit.BusinessEventId), line.EventId },
                    { nameof(IFindTransactionDebitCredit.IsBusinessEventAllowChange), !line.IsEntryReconciled },
                    { nameof(IFindTransactionDebitCredit.IsBusinessEventAllowDelete), !line.IsEntryReconciled },
                    { nameof(IFindTransactionDebitCredit.EventIdentifier), line.EventNumber },
                    { nameof(IFindTransactionDebitCredit.SourceJournal), Journals.TryGetValue(line.SourceJournal, out var journal) ? journal : line.SourceJournal },
                    { nameof(IFindTransactionDebitCredit.Date), (System.DateTime?)line.Date },
                    { nameof(IFindTransactionDebitCredit.IsPeriod13), line.IsPeriod13 },
                    { nameof(IFindTransactionDebitCredit.Account), account?.Identifier },
                    { nameof(IFindTransactionDebitCredit.AccountName), account?.AccountName },
                    { nameof(IFindTransactionDebitCredit.IsCredit), line.IsCredit },
                    { nameof(IFindTransactionDebitCredit.Debit), line.IsCredit ? (decimal?)null : line.Amount },
                    { nameof(IFindTransactionDebitCredit.Credit), line.IsCredit ? line.Amount : (decimal?)null },
                    { nameof(IFindTransactionDebitCredit.Memo), string.IsNullOrEmpty(line.Description) ? line.Memo : line.Description },
                    { nameof(IFindTransactionDebitCredit.IsReversal), (bool?)line.IsReversal },
                    { "AccountId", (int?)line.AccountId },
                });
            }
        }
    }
}
