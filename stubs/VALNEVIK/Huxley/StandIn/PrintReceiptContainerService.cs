// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Notification;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Customer receipts to print or e-mail: the stored customer payments that meet each filter
    /// (numbers, dates; for e-mail also not sent yet when asked).
    /// </summary>
    public class PrintReceiptContainerService : StandInPrintContainerService<IPrintReceiptContainer, IReceiptSummaryFilter>, IPrintReceiptContainerService
    {
        public PrintReceiptContainerService(StandInCompanyFile companyFile)
            : base(companyFile, SetType.ReceivePayment, EmailResourceType.Receipt, "Receipt")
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
                Send(summary.Id, summary.EmailAddress1, summary.ReceiptNumber);
            }
        }

        protected override bool Meets(IReceiptSummaryFilter filter, object payment, DateTime date, string number)
        {
            return (!filter.ReceiptsDatedFrom.HasValue || date >= filter.ReceiptsDatedFrom.Value.Date)
                && (!filter.ReceiptsDatedTo.HasValue || date <= filter.ReceiptsDatedTo.Value.Date)
                && (string.IsNullOrEmpty(filter.ReceiptNumbersFrom) || string.CompareOrdinal(number, filter.ReceiptNumbersFrom) >= 0)
                && (string.IsNullOrEmpty(filter.ReceiptNumbersTo) || string.CompareOrdinal(number, filter.ReceiptNumbersTo) <= 0);
        }

        protected override bool UnsentOnly(IReceiptSummaryFilter filter) => filter.UnprintedOrUnsentOnly;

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
            return Row<T>(payment, "Payor", new Dictionary<string, object>
            {
                { "ReceiptNumber", Record.Get<string>(payment, "EventId") },
                { "ReceiptDate", Record.Get<DateTime>(payment, "DateOccurred") },
                { "Amount", PurchaseEvents.NetAmount(payment) },
                { "ReceiptType", PrintingReceiptType.CustomerPayment },
                // A customer payment's lines are entry kind 6 of Ledger.Lines; its bank line is the first.
                { "IsBusinessEventAllowChange", !reconciled.Contains(6 * 10000000 + Record.Get<int>(payment, "Id") * 1000) },
            });
        }
    }
}
