// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Invoices to print or e-mail: the stored invoices that meet each filter (customer, numbers,
    /// dates, closed status; for e-mail also not sent yet when asked). Printing itself goes to the
    /// stand-in printer; saving e-mails each e-mail row's invoice and marks it sent.
    /// </summary>
    public class PrintInvoicesContainerService : StandInContainerService<IPrintInvoicesContainer>, IPrintInvoicesContainerService
    {
        public PrintInvoicesContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintInvoicesContainer> GetPrintInvoicesBothContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IInvoiceSummaryFilter printFilter, IInvoiceSummaryFilter emailFilter)
        {
            var container = new PrintInvoicesContainer
            {
                PrintInvoicesSummaries = Matching(printFilter, false).Select(Summary<IPrintInvoicesSummary>).ToList(),
                EmailInvoicesSummaries = Matching(emailFilter, true).Select(Summary<IPrintInvoicesEmailSummary>).ToList(),
            };
            return CompositeBuilder.Build<IPrintInvoicesContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        protected override IPrintInvoicesContainer Load(int? id)
        {
            return new PrintInvoicesContainer { PrintInvoicesSummaries = Matching(new InvoiceSummaryFilterDTO(), false).Select(Summary<IPrintInvoicesSummary>).ToList() };
        }

        protected override void Save(IPrintInvoicesContainer container)
        {
            foreach (var summary in container.EmailInvoicesSummaries)
            {
                EmailOutbox.SendFor(Data, SetType.InvoiceItem, summary.Id, EmailResourceType.SaleInvoice, summary.EmailAddress1, "Invoice " + summary.InvoiceNumber, summary.InvoiceNumber);
            }
        }

        private IEnumerable<object> Matching(IInvoiceSummaryFilter filter, bool toEmail)
        {
            if (filter == null)
            {
                return Enumerable.Empty<object>();
            }
            return Data.List<object>(SetType.InvoiceItem).Where(s =>
            {
                var date = Record.Get<DateTime>(s, "DateOccurred").Date;
                var number = Record.Get<string>(s, "EventId") ?? string.Empty;
                return (!filter.CardId.HasValue || Record.Get<int?>(s, "CardId") == filter.CardId.Value)
                    && (!filter.SalesDatedFrom.HasValue || date >= filter.SalesDatedFrom.Value.Date)
                    && (!filter.SalesDatedTo.HasValue || date <= filter.SalesDatedTo.Value.Date)
                    && (string.IsNullOrEmpty(filter.InvoiceNumbersFrom) || string.CompareOrdinal(number, filter.InvoiceNumbersFrom) >= 0)
                    && (string.IsNullOrEmpty(filter.InvoiceNumbersTo) || string.CompareOrdinal(number, filter.InvoiceNumbersTo) <= 0)
                    && (filter.SaleStatus != SaleStatus.Closed || PurchaseEvents.BalanceDue(s) == 0m)
                    && !(toEmail && filter.UnprintedOrUnsentOnly && Record.Get<bool>(s, "IsSent"));
            }).OrderBy(s => Record.Get<string>(s, "EventId")).ToList();
        }

        private T Summary<T>(object sale) where T : class
        {
            var cardId = Record.Get<int?>(sale, "CardId") ?? 0;
            var card = cardId == 0 ? null : Data.Get<ICard>(CardService.Cards, cardId);
            var values = new Dictionary<string, object>
            {
                { "Id", Record.Get<int>(sale, "Id") },
                { "Uid", Record.Get<Guid?>(sale, "UID") ?? Guid.Empty },
                { "InvoiceNumber", Record.Get<string>(sale, "EventId") },
                { "DateOccurred", Record.Get<DateTime>(sale, "DateOccurred") },
                { "Payee", card == null ? null : CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName) },
                { "Amount", PurchaseEvents.TotalAmount(sale) },
                { "CardId", cardId },
                { "InvoiceStatus", PurchaseEvents.BalanceDue(sale) == 0m ? "Closed" : "Open" },
            };
            AddEmailAddresses(card, values);
            return Record.Create<T>(values);
        }

        /// <summary>
        /// The card's e-mail addresses, as the rows show them: EmailAddress1 to EmailAddress5.
        /// </summary>
        public static void AddEmailAddresses(ICard card, IDictionary<string, object> values)
        {
            for (var index = 1; index <= 5; index++)
            {
                values["EmailAddress" + index] = card?.Addresses != null && card.Addresses.TryGetValue(index, out var address) ? address?.Email : null;
            }
        }
    }
}
