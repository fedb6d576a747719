// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What cards owe and are owed, worked out from the stored sales (invoices) of customers and
    /// purchases (bills) of suppliers. Such a record belongs to the card whose id it holds as
    /// CardId and carries Number, Date, DueDate, Amount, BalanceDue and, once paid, DatePaid; a
    /// bill as the purchases store it carries its EventId, DateOccurred and what is paid on it.
    /// </summary>
    public static class CardBalances
    {
        /// <summary>
        /// The stored invoices or bills of the card, oldest first.
        /// </summary>
        public static IList<object> Transactions(CompanyFileData data, ICard card)
        {
            var setType = card.Type == CardType.Customer ? SetType.InvoiceItem : card.Type == CardType.Supplier ? SetType.PurchaseEvent : SetType.None;
            return setType == SetType.None
                ? new List<object>()
                : data.List<object>(setType).Where(r => Record.Get<int>(r, "CardId") == card.Id).OrderBy(Date).ToList();
        }

        public static decimal CurrentBalance(CompanyFileData data, ICard card)
        {
            return Transactions(data, card).Sum(r => BalanceDue(r));
        }

        /// <summary>
        /// The card as a lookup row, its balance worked out now.
        /// </summary>
        public static ICardLookup Lookup(CompanyFileData data, ICard card)
        {
            var lookup = Record.Project<ICardLookup>(card);
            Record.Set(lookup, nameof(ICardLookup.CurrentBalance), CurrentBalance(data, card));
            return lookup;
        }

        /// <summary>
        /// The aged analysis of the card: its open transactions (or all, when asked) aged by days
        /// past due into current, 1-30, 31-60 and over 60 days, and the average days the paid ones
        /// took to pay.
        /// </summary>
        public static T Analysis<T>(CompanyFileData data, ICard card, bool includePaid) where T : class, IAgedAnalysis
        {
            var all = Transactions(data, card);
            var paid = all.Where(r => Record.Get<DateTime?>(r, "DatePaid").HasValue).ToList();
            var items = all.Where(r => includePaid || BalanceDue(r) != 0m).Select(Item).ToList();
            var analysis = Record.Create<T>(new Dictionary<string, object>
            {
                { nameof(IAgedAnalysis.CardName), CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName) },
                { nameof(IAgedAnalysis.CardIdentifier), card.Identifier },
                { nameof(IAgedAnalysis.CurrentBalance), all.Sum(r => BalanceDue(r)) },
                { nameof(IAgedAnalysis.AverageDaysToPay), paid.Count == 0 ? 0 : (int)Math.Round(paid.Average(r => (Record.Get<DateTime?>(r, "DatePaid").Value - Date(r)).TotalDays)) },
                { nameof(IAgedAnalysis.Transactions), items },
            });
            if (card is ICustomer customer)
            {
                Record.Set(analysis, nameof(IAgedReceivableAnalysis.IsOnCreditHold), customer.SellingDetails != null && customer.SellingDetails.IsOnHold);
            }
            return analysis;
        }

        public static DateTime Date(object record)
        {
            return Record.Get<DateTime?>(record, "Date") ?? Record.Get<DateTime>(record, "DateOccurred");
        }

        public static decimal BalanceDue(object record)
        {
            return Record.Get<decimal?>(record, "BalanceDue") ?? PurchaseEvents.BalanceDue(record);
        }

        private static IAgedTransactionItem Item(object record)
        {
            var balance = BalanceDue(record);
            var dueDate = Record.Get<DateTime?>(record, "DueDate");
            var daysOverdue = dueDate.HasValue ? (DateTime.Today - dueDate.Value.Date).Days : 0;
            var period = daysOverdue <= 0 ? 1 : daysOverdue <= 30 ? 2 : daysOverdue <= 60 ? 3 : 4;
            return Record.Create<IAgedTransactionItem>(new Dictionary<string, object>
            {
                { nameof(IAgedTransactionItem.RecordId), Record.Get<int>(record, "Id") },
                { nameof(IAgedTransactionItem.Number), Record.Get<string>(record, "Number") ?? Record.Get<string>(record, "EventId") },
                { nameof(IAgedTransactionItem.DateOccurred), Date(record) },
                { nameof(IAgedTransactionItem.DueDate), dueDate },
                { nameof(IAgedTransactionItem.BalanceDue), balance },
                { nameof(IAgedTransactionItem.Period1), period == 1 ? balance : 0m },
                { nameof(IAgedTransactionItem.Period2), period == 2 ? balance : 0m },
                { nameof(IAgedTransactionItem.Period3), period == 3 ? balance : 0m },
                { nameof(IAgedTransactionItem.Period4), period == 4 ? balance : 0m },
            });
        }
    }
}
