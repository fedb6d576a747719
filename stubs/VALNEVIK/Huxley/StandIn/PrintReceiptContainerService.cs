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
            var reconciled = ReconciledBankLines();
            var container = new PrintReceiptContainer
            {
                PrintReceiptsSummaries = Matching(printFilter, false).Select(p => Summary<IPrintReceiptsSummary>(p, reconciled)).ToList(),
                EmailReceiptsSummaries = Matching(emailFilter, true).Select(p => Summary<IPrintReceiptsEmailSummary>(p, reconciled)).ToList(),
            };
            return CompositeBuilder.Build<IPrintReceiptContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        protected override IPrintReceiptContainer Load(int? id)
        {
            var reconciled = ReconciledBankLines();
            return new PrintReceiptContainer { PrintReceiptsSummaries = Matching(new ReceiptSummaryFilterDTO(), false).Select(p => Summary<IPrintReceiptsSummary>(p, reconciled)).ToList() };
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

        /// <summary>
        /// The ids of the reconciled ledger lines.
        /// </summary>
        private HashSet<int> ReconciledBankLines()
        {
            return new HashSet<int>(Ledger.Lines(Data).Where(l => l.ReconciledDate.HasValue).Select(l => l.Id));
        }

        /// <summary>
        /// A receipt row: the customer's name as payor; a receipt whose bank line is reconciled
        /// cannot be changed.
        /// </summary>
        private T Summary<T>(object payment, HashSet<int> reconciled) where T : class
        {
            var cardId = Record.Get<int?>(payment, "CardId") ?? 0;
            var card = cardId == 0 ? null : Data.Get<ICard>(CardService.Cards, cardId);
            var id = Record.Get<int>(payment, "Id");
            var values = new Dictionary<string, object>
            {
                { "Id", id },
                { "Uid", Record.Get<Guid?>(payment, "UID") ?? Guid.Empty },
                { "ReceiptNumber", Record.Get<string>(payment, "EventId") },
                { "ReceiptDate", Record.Get<DateTime>(payment, "DateOccurred") },
                { "Payor", card == null ? null : CardDefinitions.CardName(card.IsIndividual, card.Name, card.Name2, card.CompanyName) },
                { "Amount", PurchaseEvents.NetAmount(payment) },
                { "CardId", cardId },
                { "ReceiptType", PrintingReceiptType.CustomerPayment },
                // A customer payment's lines are entry kind 6 of Ledger.Lines; its bank line is the first.
                { "IsBusinessEventAllowChange", !reconciled.Contains(6 * 10000000 + id * 1000) },
            };
            PrintInvoicesContainerService.AddEmailAddresses(card, values);
            return Record.Create<T>(values);
        }
    }
}
