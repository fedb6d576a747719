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
    /// Customer receipts to print or e-mail: the stored customer payments that meet each filter
    /// (numbers, dates; for e-mail also not sent yet when asked). Printing itself goes to the
    /// stand-in printer; saving e-mails each e-mail row's receipt and marks it sent.
    /// </summary>
    public class PrintReceiptContainerService : StandInContainerService<IPrintReceiptContainer>, IPrintReceiptContainerService
    {
        public PrintReceiptContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IPrintReceiptContainer> GetPrintReceiptContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IReceiptSummaryFilter printFilter, IReceiptSummaryFilter emailFilter)
        {
            var container = new PrintReceiptContainer
            {
                PrintReceiptsSummaries = Matching(printFilter, false).Select(Summary<IPrintReceiptsSummary>).ToList(),
                EmailReceiptsSummaries = Matching(emailFilter, true).Select(Summary<IPrintReceiptsEmailSummary>).ToList(),
            };
            return CompositeBuilder.Build<IPrintReceiptContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        protected override IPrintReceiptContainer Load(int? id)
        {
            return new PrintReceiptContainer { PrintReceiptsSummaries = Matching(new ReceiptSummaryFilterDTO(), false).Select(Summary<IPrintReceiptsSummary>).ToList() };
        }

        protected override void Save(IPrintReceiptContainer container)
        {
            foreach (var summary in container.EmailReceiptsSummaries)
            {
                EmailOutbox.SendFor(Data, SetType.ReceivePayment, summary.Id, EmailResourceType.Receipt, summary.EmailAddress1, "Receipt " + summary.ReceiptNumber, summary.ReceiptNumber);
            }
        }

        private IEnumerable<object> Matching(IReceiptSummaryFilter filter, bool toEmail)
        {
            if (filter == null)
            {
                return Enumerable.Empty<object>();
            }
            return Data.List<object>(SetType.ReceivePayment).Where(p =>
            {
                var date = Record.Get<DateTime>(p, "DateOccurred").Date;
                var number = Record.Get<string>(p, "EventId") ?? string.Empty;
                return (!filter.ReceiptsDatedFrom.HasValue || date >= filter.ReceiptsDatedFrom.Value.Date)
                    && (!filter.ReceiptsDatedTo.HasValue || date <= filter.ReceiptsDatedTo.Value.Date)
                    && (string.IsNullOrEmpty(filter.ReceiptNumbersFrom) || string.CompareOrdinal(number, filter.ReceiptNumbersFrom) >= 0)
                    && (string.IsNullOrEmpty(filter.ReceiptNumbersTo) || string.CompareOrdinal(number, filter.ReceiptNumbersTo) <= 0)
                    && !(toEmail && filter.UnprintedOrUnsentOnly && Record.Get<bool>(p, "IsSent"));
            }).OrderBy(p => Record.Get<string>(p, "EventId")).ToList();
        }

        private T Summary<T>(object payment) where T : class
        {
            var cardId = Record.Get<int?>(payment, "CardId") ?? 0;
            var values = new Dictionary<string, object>
            {
                { "Id", Record.Get<int>(payment, "Id") },
                { "Uid", Record.Get<Guid?>(payment, "UID") ?? Guid.Empty },
                { "ReceiptNumber", Record.Get<string>(payment, "EventId") },
                { "ReceiptDate", Record.Get<DateTime>(payment, "DateOccurred") },
                { "Payor", PurchaseSummaries.SupplierName(Data, cardId) },
                { "Amount", PurchaseEvents.NetAmount(payment) },
                { "CardId", cardId },
                { "ReceiptType", PrintingReceiptType.CustomerPayment },
                { "IsBusinessEventAllowChange", true },
            };
            PrintInvoicesContainerService.AddEmailAddresses(cardId == 0 ? null : Data.Get<ICard>(CardService.Cards, cardId), values);
            return Record.Create<T>(values);
        }
    }
}
