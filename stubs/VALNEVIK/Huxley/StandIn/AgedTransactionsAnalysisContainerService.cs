// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// What a card owes or is owed, aged by due date: its open invoices (a customer) or bills (a
    /// supplier) with a balance due, put into current, 30, 60 and 90+ days.
    /// </summary>
    public class AgedTransactionsAnalysisContainerService : AccountsContainerService<IAgedTransactionsAnalysisContainer>, IAgedTransactionsAnalysisContainerService
    {
        public AgedTransactionsAnalysisContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override IAgedTransactionsAnalysisContainer Load(int? id)
        {
            return new AgedTransactionsAnalysisContainer { AsOf = DateTime.Today };
        }

        public ICompositeObject<IAgedTransactionsAnalysisContainer> GetCardAgedTransactionsAnalysis(IEnumerable<IObjectSetVersion> objectSetVersions, int cardId, CardType cardType, DateTime today, bool isUseTransactionTerms)
        {
            var container = new AgedTransactionsAnalysisContainer { CardId = cardId, CardType = cardType, AsOf = today };
            var set = cardType == CardType.Supplier ? SetType.PurchaseEvent : SetType.InvoiceItem;
            foreach (var open in Data.List<object>(set).Where(r => Record.Get<int>(r, "CardId") == cardId))
            {
                var balance = CardBalances.BalanceDue(open);
                var date = isUseTransactionTerms ? Record.Get<DateTime?>(open, "DueDate") : null;
                var days = (today.Date - (date ?? CardBalances.Date(open)).Date).TotalDays;
                if (days < 30) container.Current += balance;
                else if (days < 60) container.Days30 += balance;
                else if (days < 90) container.Days60 += balance;
                else container.Days90Plus += balance;
            }
            return Compose(objectSetVersions, container);
        }
    }
}
