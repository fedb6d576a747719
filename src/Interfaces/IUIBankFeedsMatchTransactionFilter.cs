/*
 * Declares a bank-feed matching filter: an account id and selected account, a transaction type,
 * and a start and end date, none of them nullable.
 */
using System;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIBankFeedsMatchTransactionFilter
    {
        int AccountId { get; set; }

        UIAccountLookup SelectedBankFeedAccount { get; set; }

        BankFeedMatchTransactionFilterType SelectedTransactionType { get; set; }

        DateTime StartDate { get; set; }

        DateTime EndDate { get; set; }
    }
}
