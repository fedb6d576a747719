// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The journal lines the stored banking entries post: a spend money entry credits its bank
    /// account with the total paid and debits each line's account; a receive money entry the
    /// other way round; a transfer credits the account it is from and debits the one it is to.
    /// Each line has a fixed id (entry kind, entry id, line number), so its reconciled state can
    /// be kept with it.
    /// </summary>
    public static class BankingJournal
    {
        public class Line
        {
            public int Id { get; set; }
            public int EventId { get; set; }
            public string EventNumber { get; set; }
            public SourceJournalType SourceJournal { get; set; }
            public DateTime Date { get; set; }
            public string Memo { get; set; }
            public int AccountId { get; set; }
            public int OtherAccountId { get; set; }
            public bool IsSplit { get; set; }
            public bool IsCredit { get; set; }
            public decimal Amount { get; set; }
            public DateTime? ReconciledDate { get; set; }
        }

        public static IEnumerable<Line> Lines(CompanyFileData data)
        {
            var reconciled = data.List<object>(SetType.ReconciledJournalLine).ToDictionary(r => Record.Get<int>(r, "Id"), r => Record.Get<DateTime?>(r, "ReconciledDate"));
            var lines = new List<Line>();
            foreach (var payment in data.List<ICashPaymentEvent>(SetType.CashPaymentEvent))
            {
                lines.AddRange(Entry(1, payment.Id, payment.EventId, SourceJournalType.CashExpense, payment.DateOccurred, payment.Memo, payment.AccountId ?? 0, true,
                    payment.Lines.Select(l => (l.AccountId, (l.Amount?.Value ?? 0m) + (l.TaxTransaction?.EffectiveTaxAmount?.Value ?? 0m)))));
            }
            foreach (var receipt in data.List<ICashReceiptEvent>(SetType.CashReceiptEvent))
            {
                lines.AddRange(Entry(2, receipt.Id, receipt.EventId, SourceJournalType.CashReceipt, receipt.DateOccurred, receipt.Memo, receipt.AccountId ?? 0, false,
                    receipt.Lines.Select(l => (l.AccountId, (l.Amount?.Value ?? 0m) + (l.TaxTransaction?.EffectiveTaxAmount?.Value ?? 0m)))));
            }
            foreach (var transfer in data.List<object>(SetType.TransferMoneyEvent))
            {
                var amount = Record.Get<decimal>(transfer, "Amount");
                lines.AddRange(Entry(3, Record.Get<int>(transfer, "Id"), Record.Get<string>(transfer, "EventId"), SourceJournalType.General, Record.Get<DateTime>(transfer, "DateOccurred"), Record.Get<string>(transfer, "Memo"),
                    Record.Get<int?>(transfer, "FromAccountId") ?? 0, true, new[] { (Record.Get<int?>(transfer, "ToAccountId") ?? 0, amount) }));
            }
            foreach (var line in lines)
            {
                line.ReconciledDate = reconciled.TryGetValue(line.Id, out var date) ? date ?? line.Date : (DateTime?)null;
            }
            return lines;
        }

        /// <summary>
        /// The bank account's line (number 0) and one line per allocation; the bank line is a
        /// credit when money goes out.
        /// </summary>
        private static IEnumerable<Line> Entry(int kind, int id, string number, SourceJournalType source, DateTime date, string memo, int bankAccountId, bool moneyOut, IEnumerable<(int AccountId, decimal Amount)> allocations)
        {
            var list = allocations.ToList();
            yield return new Line
            {
                Id = Key(kind, id, 0), EventId = id, EventNumber = number, SourceJournal = source, Date = date, Memo = memo,
                AccountId = bankAccountId, OtherAccountId = list.Count == 1 ? list[0].AccountId : 0, IsSplit = list.Count > 1,
                IsCredit = moneyOut, Amount = list.Sum(a => a.Amount),
            };
            for (var i = 0; i < list.Count; i++)
            {
                yield return new Line
                {
                    Id = Key(kind, id, i + 1), EventId = id, EventNumber = number, SourceJournal = source, Date = date, Memo = memo,
                    AccountId = list[i].AccountId, OtherAccountId = bankAccountId, IsCredit = !moneyOut, Amount = list[i].Amount,
                };
            }
        }

        private static int Key(int kind, int id, int line)
        {
            return kind * 10000000 + id * 1000 + line;
        }

        /// <summary>
        /// How much the banking entries moved the account's balance (up to a date), on the side
        /// the account carries its balance.
        /// </summary>
        public static decimal Movement(CompanyFileData data, IAccount account, DateTime? upTo = null)
        {
            return Lines(data)
                .Where(l => l.AccountId == account.Id && (!upTo.HasValue || l.Date <= upTo.Value))
                .Sum(l => l.IsCredit == account.IsCredit ? l.Amount : -l.Amount);
        }
    }
}
