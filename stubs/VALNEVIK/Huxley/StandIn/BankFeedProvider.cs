// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.BankFeeds;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The outside bank feed provider: the same two feed accounts and their statement lines for
    /// every company file. What the company file adds (the ledger account a feed is linked to,
    /// hidden lines) is kept in the company file.
    /// </summary>
    public static class BankFeedProvider
    {
        public static IEnumerable<IBankFeedAccount> Accounts(CompanyFileData data)
        {
            var links = data.List<IBankFeedAccount>(SetType.BankFeedAccount).ToDictionary(a => a.Id, a => a.AccountId);
            return new[]
            {
                Account(1, "CBA", "Business Cheque", "062-000", "10203040", "Cheque", links),
                Account(2, "NAB", "Business Credit Card", "083-000", "50607080", "Credit card", links),
            };
        }

        public static IEnumerable<IBankFeedTransactionLine> Transactions(CompanyFileData data)
        {
            var hidden = data.List<object>(SetType.BankFeedTransaction).Select(t => Record.Get<int>(t, "Id")).ToList();
            var today = DateTime.Today;
            return new[]
            {
                Transaction(1, 1, today.AddDays(-6), "BLUEGUM COFFEE HOUSE SYDNEY", 12.50m, false, hidden),
                Transaction(2, 1, today.AddDays(-5), "ACME PTY LTD PAYMENT", 1100m, true, hidden),
                Transaction(3, 1, today.AddDays(-3), "OFFICE RENT", 800m, false, hidden),
                Transaction(4, 1, today.AddDays(-2), "BLUEGUM COFFEE HOUSE PARRAMATTA", 9.80m, false, hidden),
                Transaction(5, 2, today.AddDays(-1), "PAPERLEAF OFFICE SUPPLIES", 45m, false, hidden),
            };
        }

        private static IBankFeedAccount Account(int id, string bankCode, string accountName, string bsb, string number, string type, IDictionary<int, int?> links)
        {
            return Record.Create<IBankFeedAccount>(new Dictionary<string, object>
            {
                { "Id", id },
                { nameof(IBankFeedAccount.BankValueObject), new BankValueObject { Code = bankCode } },
                { nameof(IBankFeedAccount.BankAccountName), accountName },
                { nameof(IBankFeedAccount.BankNumber), bsb },
                { nameof(IBankFeedAccount.BankAccountNumber), number },
                { nameof(IBankFeedAccount.BankAccountType), type },
                { nameof(IBankFeedAccount.AccountId), links.TryGetValue(id, out var accountId) ? accountId : null },
            });
        }

        private static IBankFeedTransactionLine Transaction(int id, int feedAccountId, DateTime date, string description, decimal amount, bool isCredit, ICollection<int> hidden)
        {
            return Record.Create<IBankFeedTransactionLine>(new Dictionary<string, object>
            {
                { nameof(IBankFeedTransactionLine.BankFeedTransactionId), id },
                { nameof(IBankFeedTransactionLine.BankFeedAccountId), feedAccountId },
                { nameof(IBankFeedTransactionLine.Date), date },
                { nameof(IBankFeedTransactionLine.Description), description },
                { nameof(IBankFeedTransactionLine.DescriptionDisplay), description },
                { nameof(IBankFeedTransactionLine.TextField), description },
                { nameof(IBankFeedTransactionLine.Amount), amount },
                { nameof(IBankFeedTransactionLine.IsCredit), isCredit },
                { nameof(IBankFeedTransactionLine.TransType), isCredit ? BankFeedTransactionType.Deposit : BankFeedTransactionType.ChequeOrDirectDebit },
                { nameof(IBankFeedTransactionLine.Status), hidden.Contains(id) ? FeedTransactionStatus.Hidden : FeedTransactionStatus.New },
            });
        }
    }
}
