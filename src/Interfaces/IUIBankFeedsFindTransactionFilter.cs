/*
 * Declares a bank-feed search filter of account, card, amount range and date range. Every member
 * is nullable, so any criterion can be left out.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;

namespace VALNEVIK.Huxley.UI.Model.Interfaces
{
    public interface IUIBankFeedsFindTransactionFilter
    {
        int? AccountId { get; set; }

        UIAccount  Account { get; set; }

        int? CardId { get; set; }

        UICard Card { get; set; }

        decimal? FromAmount { get; set; }

        decimal? ToAmount { get; set; }

        DateTime? FromDate { get; set; }

        DateTime? ToDate { get; set; }
    }
}
