// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New spend money and receive money entries and their lines, their numbers, and the amount
    /// records they carry.
    /// </summary>
    public static class BankingEvents
    {
        public static IMutableAmount Amount(decimal value)
        {
            return Record.Create<IMutableAmount>(new Dictionary<string, object> { { nameof(IAmount.Value), value } });
        }

        /// <summary>
        /// A new entry dated today out of the given bank account, numbered after the highest
        /// number stored in the set.
        /// </summary>
        public static T NewEvent<T, TLine>(CompanyFileData data, SetType setType, int? accountId) where T : class where TLine : class
        {
            return Record.Create<T>(new Dictionary<string, object>
            {
                { "AccountId", accountId },
                { "DateOccurred", DateTime.Today },
                { "EventId", NextNumber(data, setType, accountId) },
                { "UID", Guid.NewGuid() },
                { "LifecycleUID", Guid.NewGuid() },
                { "AllocatedAmount", Amount(0m) },
                { "Properties", new Dictionary<string, PropertyObject>() },
                { "Lines", new List<TLine>() },
            });
        }

        public static T NewLine<T>() where T : class
        {
            return Record.Create<T>(new Dictionary<string, object>
            {
                { "Amount", Amount(0m) },
            });
        }

        /// <summary>
        /// One after the highest numeric entry number of the set, as eight digits. Spend money,
        /// bill payments, pays, liability and super payments out of an account are its cheques, numbered in one series per account;
        /// receive money, customer payments and suppliers' refunds are receipts, numbered in one series.
        /// </summary>
        public static string NextNumber(CompanyFileData data, SetType setType, int? accountId = null)
        {
            var cheques = new[] { SetType.CashPaymentEvent, SetType.PayBillEvent, SetType.EmployeePaymentEvent, SetType.PayLiabilityEvent, SetType.PaySuperannuationEvent };
            var receipts = new[] { SetType.CashReceiptEvent, SetType.ReceivePayment, SetType.ReceiveRefund };
            var last = (accountId.HasValue && cheques.Contains(setType) ? cheques.SelectMany(data.List<object>).Where(e => Record.Get<int?>(e, "AccountId") == accountId) : receipts.Contains(setType) ? receipts.SelectMany(data.List<object>) : data.List<object>(setType))
                .Select(e => int.TryParse(Record.Get<string>(e, "EventId"), out var n) ? n : 0)
                .DefaultIfEmpty(0).Max();
            return (last + 1).ToString("00000000");
        }

        /// <summary>
        /// Stores the entry, numbering it when it has no number (a transfer as a general journal
        /// entry), and returns it as stored.
        /// </summary>
        public static T Save<T>(CompanyFileData data, SetType setType, T entry) where T : class
        {
            if (string.IsNullOrWhiteSpace(Record.Get<string>(entry, "EventId")))
            {
                Record.Set(entry, "EventId", setType == SetType.TransferMoneyEvent ? GeneralAccountingService.NextNumber(data) : NextNumber(data, setType, Record.Get<int?>(entry, "AccountId")));
            }
            RecurringSchedules.Used(data, entry);
            var id = data.Save(setType, entry);
            return data.Get<T>(setType, id);
        }
    }
}
