// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A card's payment history, worked out from its stored invoices or bills.
    /// </summary>
    public class PresentationCardFileService : StandInService, IPresentationCardFileService
    {
        public PresentationCardFileService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// The latest transaction and payment dates, the average days to pay, the largest
        /// transaction (its Amount) and the current balance. A card not stored has no history.
        /// </summary>
        public ICardPaymentHistory GetCardPaymentHistory(int cardId)
        {
            var card = Data.Get<ICard>(CardService.Cards, cardId);
            if (card == null)
            {
                return null;
            }

            var transactions = CardBalances.Transactions(Data, card);
            var analysis = CardBalances.Analysis<IAgedAnalysis>(Data, card, true);
            return Record.Create<ICardPaymentHistory>(new Dictionary<string, object>
            {
                { nameof(ICardPaymentHistory.LastTransactionDate), transactions.Select(t => (DateTime?)Record.Get<DateTime>(t, "Date")).Max() },
                { nameof(ICardPaymentHistory.LastPaymentDate), transactions.Select(t => Record.Get<DateTime?>(t, "DatePaid")).Max() },
                { nameof(ICardPaymentHistory.AverageDaysToPay), analysis.AverageDaysToPay },
                { nameof(ICardPaymentHistory.HighestTransactionAmount), transactions.Select(t => (decimal?)Record.Get<decimal>(t, "Amount")).Max() },
                { nameof(ICardPaymentHistory.HighestBalance), transactions.Select(t => (decimal?)Record.Get<decimal>(t, "BalanceDue")).Max() },
                { nameof(ICardPaymentHistory.CurrentBalanceValue), analysis.CurrentBalance },
            });
        }
    }
}
