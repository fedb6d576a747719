// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The one posting path: the ledger lines every kind of stored entry posts, each entry's once.
    /// A line's net amount goes to its account and its tax to the tax code's collected or paid
    /// account, on the line's side; the entry's own account (bank, trade debtors, trade
    /// creditors) takes the balancing line, which comes first. Balances, the transaction journal,
    /// find transactions, the bank register, reconciling and job balances all read these lines.
    /// Each line has a fixed id (entry kind, entry id, line number), so its reconciled state can be
    /// kept with it. A new kind of entry adds its entries to <see cref="Lines"/> through
    /// <see cref="Entry"/>.
    /// </summary>
    public static class Ledger
    {
        public class Line
        {
            public int Id { get; set; }
            public int EventId { get; set; }
            public string EventNumber { get; set; }
            public SourceJournalType SourceJournal { get; set; }
            public DateTime Date { get; set; }

            /// <summary>
            /// When its entry was first saved, as the row version of that save: entries of one
            /// date come in this order.
            /// </summary>
            public ulong Entered { get; set; }
            public string Memo { get; set; }
            public string Description { get; set; }
            public int AccountId { get; set; }
            public int OtherAccountId { get; set; }
            public bool IsSplit { get; set; }
            public bool IsCredit { get; set; }
            public decimal Amount { get; set; }
            public int? JobId { get; set; }
            public bool IsTax { get; set; }
            public bool IsReversal { get; set; }
            public bool IsPeriod13 { get; set; }
            public DateTime? ReconciledDate { get; set; }

            /// <summary>
            /// A line of its entry is reconciled, so the entry is not offered for change or deletion.
            /// </summary>
            public bool IsEntryReconciled { get; set; }
        }

        public static decimal LineTotal(IGeneralAccountingEventLine line)
        {
            var tax = line.TaxTransaction?.EffectiveTaxAmount?.Value ?? 0m;
            return (line.Amount?.Value ?? 0m) + tax;
        }

        public static decimal Debits(IEnumerable<IGeneralAccountingEventLine> lines)
        {
            return lines.Where(l => !l.IsCredit).Sum(LineTotal);
        }

        public static decimal Credits(IEnumerable<IGeneralAccountingEventLine> lines)
        {
            return lines.Where(l => l.IsCredit).Sum(LineTotal);
        }

        /// <summary>
        /// The lines of every stored entry, in date order and in the order entered on a date: general journals, spend and receive
        /// money, transfers, sales and customer payments, bills, bill payments and suppliers' refunds, pays, pay
        /// liability payments and super payments, inventory adjustments, builds and items received
        /// on orders. A sale of a stocked item also moves its cost from the item's asset account
        /// to its cost of sales, on the sale line's job.
        /// </summary>
        public static IEnumerable<Line> Lines(CompanyFileData data)
        {
            var reconciled = data.List<object>(SetType.ReconciledJournalLine).ToDictionary(r => Record.Get<int>(r, "Id"), r => Record.Get<DateTime?>(r, "ReconciledDate"));
            var taxCodes = data.List<ITaxCode>(SetType.TaxCodeSet).ToDictionary(t => t.Id);
            var debtors = DefaultAccount(data, DefaultAccountSettingType.TradeDebitors);
            var creditors = DefaultAccount(data, DefaultAccountSettingType.TradeCreditors);
            var items = data.List<IItem>(SetType.ItemItem).ToDictionary(i => i.Id);
            var sold = InventoryLedger.Movements(data).Where(m => m.Type == InventorySourceType.Sale && m.Value != 0m).ToList();
            // A customer payment saved with no account waits in undeposited funds.
            var undeposited = DefaultAccount(data, DefaultAccountSettingType.BankAccountUndepositedFunds);
            // Items received on an order come into their asset account against the item receipts
            // account, which the bill made from the order clears.
            var receiptsAccount = DefaultAccount(data, DefaultAccountSettingType.LiabilityAccountItemReceipts);
            var receipts = data.List<IReceiveItemEvent>(SetType.ReceiveItemEvent).Select(r => (Receipt: r, Received: InventoryLedger.Received(data, r).Where(m => m.Value != 0m).ToList())).ToList();
            var lines = new List<Line>();
            foreach (var payment in data.List<object>(SetType.CashPaymentEvent))
            {
                lines.AddRange(Entry(1, payment, SourceJournalType.CashExpense, Balanced(Record.Get<int?>(payment, "AccountId") ?? 0, true, Allocations(payment, taxCodes, false, 0))));
            }
            foreach (var receipt in data.List<object>(SetType.CashReceiptEvent))
            {
                lines.AddRange(Entry(2, receipt, SourceJournalType.CashReceipt, Balanced(Record.Get<int?>(receipt, "AccountId") ?? 0, false, Allocations(receipt, taxCodes, true, 0))));
            }
            foreach (var transfer in data.List<object>(SetType.TransferMoneyEvent))
            {
                var amount = Record.Get<decimal>(transfer, "Amount");
                lines.AddRange(Entry(3, transfer, SourceJournalType.General, new[]
                {
                    new Line { AccountId = Record.Get<int?>(transfer, "FromAccountId") ?? 0, IsCredit = true, Amount = amount },
                    new Line { AccountId = Record.Get<int?>(transfer, "ToAccountId") ?? 0, Amount = amount },
                }));
            }
            foreach (var journal in data.List<object>(SetType.GeneralAccountingEventSet))
            {
                lines.AddRange(Entry(4, journal, SourceJournalType.General, Allocations(journal, taxCodes, null, 0)));
            }
            // A historical sale or bill is part of its card's opening balance and posts nothing.
            foreach (var sale in data.List<object>(SetType.InvoiceItem).Where(s => !Record.Get<bool>(s, "IsHistorical")))
            {
                var id = Record.Get<int>(sale, "Id");
                var costs = sold.Where(m => m.EventRecordId == id).SelectMany(m => new[] { Side(items[m.ItemId].CostOfSalesAccountId, -m.Value, m.JobId), Side(items[m.ItemId].AssetAccountId, m.Value, null) });
                lines.AddRange(Entry(5, sale, SourceJournalType.Sales, Balanced(debtors, false, Allocations(sale, taxCodes, true, 0)).Concat(costs)));
            }
            foreach (var payment in data.List<object>(SetType.ReceivePayment))
            {
                lines.AddRange(Entry(6, payment, SourceJournalType.CashReceipt, Balanced(Record.Get<int?>(payment, "AccountId") ?? undeposited, false, Allocations(payment, taxCodes, true, debtors))));
            }
            foreach (var bill in data.List<object>(SetType.PurchaseEvent).Where(p => !Record.Get<bool>(p, "IsHistorical")))
            {
                var orderId = Record.Get<int?>(bill, "SourcePurchaseOrderId");
                var cleared = receipts.Where(r => orderId.HasValue && Record.Get<int>(r.Receipt, "PurchaseOrderId") == orderId.Value)
                    .SelectMany(r => r.Received).SelectMany(m => new[] { Side(receiptsAccount, m.Value, null), Side(items[m.ItemId].AssetAccountId, -m.Value, null) });
                lines.AddRange(Entry(7, bill, SourceJournalType.Purchases, Balanced(creditors, true, Allocations(bill, taxCodes, false, 0)).Concat(cleared)));
            }
            foreach (var payment in data.List<object>(SetType.PayBillEvent))
            {
                lines.AddRange(Entry(8, payment, SourceJournalType.CashExpense, Balanced(Record.Get<int?>(payment, "AccountId") ?? 0, true, Allocations(payment, taxCodes, false, creditors))));
            }
            // A supplier's refund of a debit comes into its account against trade creditors.
            foreach (var refund in data.List<object>(SetType.ReceiveRefund))
            {
                lines.AddRange(Entry(15, refund, SourceJournalType.CashReceipt, Balanced(Record.Get<int?>(refund, "AccountId") ?? 0, false, Allocations(refund, taxCodes, true, creditors))));
            }
            foreach (var pay in data.List<IEmployeePaymentEvent>(SetType.EmployeePaymentEvent))
            {
                lines.AddRange(Entry(9, pay, SourceJournalType.CashExpense, Balanced(pay.AccountId ?? 0, true, PayLines(pay))));
            }
            foreach (var payment in data.List<object>(SetType.PayLiabilityEvent).Concat(data.List<object>(SetType.PaySuperannuationEvent)))
            {
                var kind = payment is IPayLiabilityEvent ? 10 : 11;
                lines.AddRange(Entry(kind, payment, SourceJournalType.CashExpense, Balanced(Record.Get<int?>(payment, "AccountId") ?? 0, true, Allocations(payment, taxCodes, false, 0))));
            }
            // An adjustment moves each item's value in its asset account against the line's account;
            // a build moves the components' value out of and the built items' into theirs.
            foreach (var adjustment in data.List<IInventoryAdjustmentEvent>(SetType.InventoryAdjustmentEvent))
            {
                lines.AddRange(Entry(12, adjustment, SourceJournalType.Inventory, adjustment.Lines.Where(l => l.ItemId.HasValue && items.ContainsKey(l.ItemId.Value) && l.TotalAmount != 0m)
                    .SelectMany(l => new[] { Side(items[l.ItemId.Value].AssetAccountId, l.TotalAmount, null), Side(l.AccountId, -l.TotalAmount, l.JobId) })));
            }
            foreach (var build in data.List<IBuildItemEvent>(SetType.BuildItemEvent))
            {
                lines.AddRange(Entry(13, build, SourceJournalType.Inventory, build.Lines.Where(l => l.TotalAmount != 0m).Select(l => Side(l.AccountId, l.TotalAmount, l.JobId))));
            }
            // A receipt is numbered as the order it was received on.
            foreach (var (receipt, received) in receipts)
            {
                lines.AddRange(Entry(14, receipt, SourceJournalType.Purchases, received.SelectMany(m => new[] { Side(items[m.ItemId].AssetAccountId, m.Value, null), Side(receiptsAccount, -m.Value, null) }), received.Select(m => m.EventId).FirstOrDefault()));
            }
            foreach (var line in lines)
            {
                line.ReconciledDate = reconciled.TryGetValue(line.Id, out var date) ? date ?? line.Date : (DateTime?)null;
            }
            // The line id less its line number is the entry's.
            var reconciledEntries = new HashSet<int>(lines.Where(l => l.ReconciledDate.HasValue).Select(l => l.Id / 1000));
            foreach (var line in lines)
            {
                line.IsEntryReconciled = reconciledEntries.Contains(line.Id / 1000);
            }
            return lines.OrderBy(l => l.Date).ThenBy(l => l.Entered).ThenBy(l => l.Id).ToList();
        }

        /// <summary>
        /// The account a company file uses by default for the purpose; 0 when none is set.
        /// </summary>
        public static int DefaultAccount(CompanyFileData data, DefaultAccountSettingType settingType)
        {
            return data.List<IDefaultAccountSetting>(SetType.DefaultAccount).FirstOrDefault(s => s.SettingType == settingType)?.AccountId ?? 0;
        }

        /// <summary>
        /// A line per stored line with an amount, to its account (or the given one when it names
        /// none), on the given side or, for a journal, its own; and a line for its tax to the tax
        /// code's account (for a consolidated code, a line for each child's part to the child's).
        /// </summary>
        private static IEnumerable<Line> Allocations(object entry, IDictionary<int, ITaxCode> taxCodes, bool? isCredit, int otherwiseAccountId)
        {
            foreach (var stored in PurchaseEvents.Lines(entry))
            {
                var side = isCredit ?? Record.Get<bool>(stored, "IsCredit");
                var amount = Record.Get<IAmount>(stored, "Amount")?.Value ?? 0m;
                var tax = Record.Get<ITaxTransaction>(stored, "TaxTransaction");
                var taxAmount = tax?.EffectiveTaxAmount?.Value ?? 0m;
                var accountId = Record.Get<int?>(stored, "AccountId") ?? 0;
                if (amount != 0m)
                {
                    yield return new Line { AccountId = accountId == 0 ? otherwiseAccountId : accountId, IsCredit = side, Amount = amount, JobId = Record.Get<int?>(stored, "JobId"), Description = Record.Get<string>(stored, "Description") };
                }
                if (taxAmount != 0m && tax.TaxCodeId.HasValue && taxCodes.TryGetValue(tax.TaxCodeId.Value, out var taxCode))
                {
                    // A consolidated code's tax goes to each child's account, the child's part each.
                    var parts = taxCode.CodeType == TaxCodeType.Consolidated
                        ? tax.Component.Where(c => taxCodes.ContainsKey(c.TaxCodeId)).Select(c => (TaxCode: taxCodes[c.TaxCodeId], Amount: c.Amount.Value))
                        : new[] { (TaxCode: taxCode, Amount: taxAmount) };
                    foreach (var part in parts)
                    {
                        yield return new Line { AccountId = (tax.IsCollected ? part.TaxCode.CollectedAccountId : part.TaxCode.PaidAccountId) ?? 0, IsCredit = side, Amount = part.Amount, IsTax = true };
                    }
                }
            }
        }

        /// <summary>
        /// A pay's lines: wages on their accounts (what a line allocates to a job on that job),
        /// deductions and tax (negative on the pay) to theirs on the other side, and the
        /// employer's super to its expense account and to the super owed.
        /// </summary>
        private static IEnumerable<Line> PayLines(IEmployeePaymentEvent pay)
        {
            foreach (var line in pay.Lines.OfType<IEmployeePaymentEventFinancialLine>().Where(l => l.Amount.Value != 0m))
            {
                if (line is IEmployeePaymentEventSuperannuationExpenseLine super)
                {
                    yield return new Line { AccountId = super.ExpenseAccountId, Amount = super.Amount.Value };
                    yield return new Line { AccountId = super.AccountId, IsCredit = true, Amount = super.Amount.Value };
                }
                else
                {
                    foreach (var allocation in line.JobAllocationList.Where(a => a.Amount.Value != 0m))
                    {
                        yield return Side(line.AccountId, allocation.Amount.Value, allocation.JobId);
                    }
                    var rest = line.Amount.Value - line.JobAllocationList.Sum(a => a.Amount.Value);
                    if (rest != 0m)
                    {
                        yield return Side(line.AccountId, rest, null);
                    }
                }
            }
        }

        /// <summary>
        /// A line of the amount to the account: a debit when it is positive, a credit when negative.
        /// </summary>
        private static Line Side(int? accountId, decimal amount, int? jobId)
        {
            return new Line { AccountId = accountId ?? 0, IsCredit = amount < 0m, Amount = Math.Abs(amount), JobId = jobId };
        }

        /// <summary>
        /// The allocations with the entry's own account first, on the given side, for what
        /// balances them.
        /// </summary>
        public static IEnumerable<Line> Balanced(int accountId, bool isCredit, IEnumerable<Line> allocations)
        {
            var list = allocations.ToList();
            return new[] { new Line { AccountId = accountId, IsCredit = isCredit, Amount = list.Sum(a => a.IsCredit == isCredit ? -a.Amount : a.Amount) } }.Concat(list);
        }

        /// <summary>
        /// The entry's lines numbered, with its number (or the given one), date and memo; each line
        /// names the other account of the entry, or is split when there are several (tax lines aside).
        /// </summary>
        public static IEnumerable<Line> Entry(int kind, object entry, SourceJournalType source, IEnumerable<Line> postings, string eventNumber = null)
        {
            var list = postings.ToList();
            var id = Record.Get<int>(entry, "Id");
            for (var i = 0; i < list.Count; i++)
            {
                var line = list[i];
                var others = list.Where(l => !l.IsTax && l.AccountId != line.AccountId).Select(l => l.AccountId).Distinct().ToList();
                line.Id = kind * 10000000 + id * 1000 + i;
                line.EventId = id;
                line.EventNumber = eventNumber ?? Record.Get<string>(entry, "EventId");
                line.SourceJournal = source;
                line.Date = Record.Get<DateTime>(entry, "DateOccurred");
                line.Entered = RowVersion.Entered(entry);
                line.Memo = Record.Get<string>(entry, "Memo");
                line.IsReversal = Record.Get<bool>(entry, "IsReversal");
                line.IsPeriod13 = Record.Get<bool>(entry, "DateOccurredIs13Period");
                line.OtherAccountId = others.Count == 1 ? others[0] : 0;
                line.IsSplit = others.Count > 1;
            }
            return list;
        }

        /// <summary>
        /// The movement of an account from the posted lines up to a date: debits less credits for
        /// a debit account, credits less debits for a credit account.
        /// </summary>
        public static decimal Movement(CompanyFileData data, IAccount account, DateTime? upTo = null)
        {
            return Lines(data)
                .Where(l => l.AccountId == account.Id && (!upTo.HasValue || l.Date <= upTo.Value))
                .Sum(l => l.IsCredit == account.IsCredit ? l.Amount : -l.Amount);
        }

        /// <summary>
        /// The opening balance of an account plus its movement; a header's is the sum of the
        /// balances of the accounts below it, on its side.
        /// </summary>
        public static decimal Balance(CompanyFileData data, IAccount account, DateTime? upTo = null)
        {
            if (account.IsHeader)
            {
                return data.List<IAccount>(SetType.AccountSet).Where(a => a.ParentAccountId == account.Id)
                    .Sum(a => a.IsCredit == account.IsCredit ? Balance(data, a, upTo) : -Balance(data, a, upTo));
            }
            return (account.OpeningBalance?.Value ?? 0m) + Movement(data, account, upTo);
        }
    }
}
