// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Customer statements to print or e-mail: a row per customer (the one chosen, or every
    /// customer) with the invoices of the period and the balance they still owe; customers owing
    /// nothing only when asked for. Printing itself goes to the stand-in printer.
    /// </summary>
    public class PrintStatementContainerService : StandInContainerService<IPrintStatementContainer>, IPrintStatementContainerService
    {
        public PrintStatementContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintStatementContainer> GetPrintEmailStatement(IEnumerable<IObjectSetVersion> objectSetVersions, IStatementSummaryFilter printfilter, IStatementSummaryFilter emailfilter)
        {
            var container = new PrintStatementContainer
            {
                PrintStatementsSummaries = Statements<IPrintStatementsSummary>(printfilter),
                EmailStatementsSummaries = Statements<IPrintStatementsEmailSummary>(emailfilter),
            };
            return CompositeBuilder.Build<IPrintStatementContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        protected override IPrintStatementContainer Load(int? id)
        {
            return new PrintStatementContainer();
        }

        protected override void Save(IPrintStatementContainer container)
        {
        }

        /// <summary>
        /// Stores the e-mail address as the card's address of that number (1 to 5).
        /// </summary>
        public bool UpdateEmailAddressOnCard(string emailAddress, int emailNumber, int cardId)
        {
            var card = Data.Get<ICard>(CardService.Cards, cardId);
            if (card == null || card.Addresses == null || !card.Addresses.TryGetValue(emailNumber, out var address) || address == null)
            {
                return false;
            }
            address.Email = emailAddress;
            Data.Save(CardService.Cards, card);
            return true;
        }

        private IList<T> Statements<T>(IStatementSummaryFilter filter) where T : class
        {
            var rows = new List<T>();
            if (filter == null)
            {
                return rows;
            }
            var invoices = Data.List<object>(SetType.InvoiceItem).ToList();
            foreach (var card in Data.List<ICard>(CardService.Cards).Where(c => c.Type == CardType.Customer && (!filter.CardId.HasValue || c.Id == filter.CardId.Value)))
            {
                var own = invoices.Where(s => Record.Get<int?>(s, "CardId") == card.Id)
                    .Where(s => !filter.OnlyIncludeInvoicesToStatementDate || Record.Get<DateTime>(s, "DateOccurred").Date <= filter.ToDate.Date)
                    .ToList();
                var balance = own.Sum(PurchaseEvents.BalanceDue);
                if (balance == 0m && !filter.IncludeCustomersWith0Balances)
                {
                    continue;
                }
                var values = new Dictionary<string, object>
                {
                    { "Id", card.Id },
                    { "Payee", CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName) },
                    { "PayeeUID", Record.Get<Guid?>(card, "UID") ?? Guid.Empty },
                    { "Balance", balance },
                    { "BusinessEventIds", own.Where(s => Record.Get<DateTime>(s, "DateOccurred").Date >= filter.FromDate.Date && Record.Get<DateTime>(s, "DateOccurred").Date <= filter.ToDate.Date)
                        .Select(s => Record.Get<int>(s, "Id")).ToList() },
                };
                for (var index = 1; index <= 5; index++)
                {
                    values["EmailAddress" + index] = card.Addresses != null && card.Addresses.TryGetValue(index, out var address) ? address?.Email : null;
                }
                rows.Add(Record.Create<T>(values));
            }
            return rows;
        }
    }
}
