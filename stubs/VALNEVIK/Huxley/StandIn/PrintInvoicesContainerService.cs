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
    /// Invoices to print or e-mail: the stored invoices that meet each filter (customer, numbers,
    /// dates, closed status; for e-mail also not sent yet when asked).
    /// </summary>
    public class PrintInvoicesContainerService : StandInPrintContainerService<IPrintInvoicesContainer, IInvoiceSummaryFilter>, IPrintInvoicesContainerService
    {
        public PrintInvoicesContainerService(StandInCompanyFile companyFile)
            : base(companyFile, SetType.InvoiceItem, EmailResourceType.SaleInvoice, "Invoice")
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
                Send(summary.Id, summary.EmailAddress1, summary.InvoiceNumber);
            }
        }

        protected override bool Meets(IInvoiceSummaryFilter filter, object sale, DateTime date, string number)
        {
            return (!filter.CardId.HasValue || Record.Get<int?>(sale, "CardId") == filter.CardId.Value)
                && (!filter.SalesDatedFrom.HasValue || date >= filter.SalesDatedFrom.Value.Date)
                && (!filter.SalesDatedTo.HasValue || date <= filter.SalesDatedTo.Value.Date)
                && (string.IsNullOrEmpty(filter.InvoiceNumbersFrom) || string.CompareOrdinal(number, filter.InvoiceNumbersFrom) >= 0)
                && (string.IsNullOrEmpty(filter.InvoiceNumbersTo) || string.CompareOrdinal(number, filter.InvoiceNumbersTo) <= 0)
                && (filter.SaleStatus != SaleStatus.Closed || PurchaseEvents.BalanceDue(sale) == 0m);
        }

        protected override bool UnsentOnly(IInvoiceSummaryFilter filter) => filter.UnprintedOrUnsentOnly;

        private T Summary<T>(object sale) where T : class
        {
            return Row<T>(sale, "Payee", new Dictionary<string, object>
            {
                { "InvoiceNumber", Record.Get<string>(sale, "EventId") },
                { "DateOccurred", Record.Get<DateTime>(sale, "DateOccurred") },
                { "Amount", PurchaseEvents.TotalAmount(sale) },
                { "InvoiceStatus", PurchaseEvents.BalanceDue(sale) == 0m ? "Closed" : "Open" },
            });
        }
    }
}
