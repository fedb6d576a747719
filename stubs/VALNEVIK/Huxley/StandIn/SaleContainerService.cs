// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.ApplicationSetting;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads and saves sale quotes, orders and invoices. A new one takes the next sales number;
    /// saving checks the sale's rules and stores it (an invoice with the figures the customer's
    /// balance is worked out from).
    /// </summary>
    public class SaleContainerService : StandInService, ISaleContainerService
    {
        public SaleContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ICompositeObject<ISaleContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleContainer container)
        {
            return container == null ? null : CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        /// <summary>
        /// A new sale of the kind, dated today and numbered next.
        /// </summary>
        public static T NewSale<T, TLine>(CompanyFileData data, IdentifierSequenceEventType type) where T : class where TLine : class
        {
            var sale = PurchaseEvents.NewPurchase<T, TLine>(data, SalesNumbering.SetOf(type));
            Record.Set(sale, "EventId", SalesNumbering.Next(data, type));
            return sale;
        }

        private static SaleEventContainer EventContainer(ISaleEvent sale)
        {
            return new SaleEventContainer { SaleEvent = sale, SelectedCardId = sale.CardId };
        }

        private static SaleOrderContainer OrderContainer(ISaleOrder sale)
        {
            return new SaleOrderContainer { SaleOrder = sale, SelectedCardId = sale.CardId };
        }

        private static SaleQuoteContainer QuoteContainer(ISaleQuote sale)
        {
            return new SaleQuoteContainer { SaleQuote = sale, SelectedCardId = sale.CardId };
        }

        public ICompositeObject<ISaleContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<ISaleContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewSaleEventContainer(objectSetVersions, null);
        }

        public ICompositeObject<ISaleContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetSaleEventContainerById(objectSetVersions, id, false);
        }

        public ICompositeObject<ISaleContainer> GetCompositeObjectNewSaleEventContainer(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleEventResetParameters resetParameters)
        {
            return Composite(objectSetVersions, EventContainer(NewSale<ISaleEvent, ISaleEventLineBase>(Data, IdentifierSequenceEventType.Sale)));
        }

        /// <summary>
        /// A stored invoice; as a reversal, a new invoice with the same lines at the opposite amounts,
        /// applied to the original when it is saved.
        /// </summary>
        public ICompositeObject<ISaleContainer> GetSaleEventContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isReversal)
        {
            var sale = Data.Get<ISaleEvent>(SetType.InvoiceItem, id);
            if (sale == null)
            {
                return null;
            }
            if (isReversal)
            {
                PurchaseEvents.Reverse(sale, SalesNumbering.Next(Data, IdentifierSequenceEventType.Sale));
            }
            return Composite(objectSetVersions, EventContainer(sale));
        }

        /// <summary>
        /// A new invoice made from the template a recurring transaction's action records.
        /// </summary>
        public ICompositeObject<ISaleContainer> GetSaleEventContainerFromTemplateByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId)
        {
            var template = RecurringSchedules.TemplateOfAction(Data, actionId);
            return template == null ? null : Composite(objectSetVersions, EventContainer(RecurringSchedules.Sale(Data, template, DateTime.Today)));
        }

        /// <summary>
        /// A stored quote; from a template (by its id or its recurring action's), a new quote made
        /// from the template.
        /// </summary>
        public ICompositeObject<ISaleContainer> GetSaleQuoteContainerByid(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isTemplate, int actionId)
        {
            if (isTemplate)
            {
                var template = RecurringSchedules.Template(Data, id, actionId);
                return template == null ? null : Composite(objectSetVersions, QuoteContainer(RecurringSchedules.Sale<ISaleQuote, ISaleQuoteLineBase>(Data, IdentifierSequenceEventType.Quote, template, DateTime.Today)));
            }
            var sale = Data.Get<ISaleQuote>(SetType.SaleQuoteItem, id);
            return sale == null ? null : Composite(objectSetVersions, QuoteContainer(sale));
        }

        public ICompositeObject<ISaleContainer> GetCompositeObjectNewSaleQuoteContainer(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleQuoteResetParameters resetParameters)
        {
            return Composite(objectSetVersions, QuoteContainer(NewSale<ISaleQuote, ISaleQuoteLineBase>(Data, IdentifierSequenceEventType.Quote)));
        }

        public ICompositeObject<ISaleContainer> GetCompositeObjectNewSaleOrderContainer(IEnumerable<IObjectSetVersion> objectSetVersions, ISaleOrderResetParameters resetParameters)
        {
            return Composite(objectSetVersions, OrderContainer(NewSale<ISaleOrder, ISaleOrderLineBase>(Data, IdentifierSequenceEventType.Order)));
        }

        /// <summary>
        /// A stored order; from a template (by its id or its recurring action's), a new order made
        /// from the template.
        /// </summary>
        public ICompositeObject<ISaleContainer> GetSaleOrderContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int saleOrderId, bool isTemplate, int actionId)
        {
            if (isTemplate)
            {
                var template = RecurringSchedules.Template(Data, saleOrderId, actionId);
                return template == null ? null : Composite(objectSetVersions, OrderContainer(RecurringSchedules.Sale<ISaleOrder, ISaleOrderLineBase>(Data, IdentifierSequenceEventType.Order, template, DateTime.Today)));
            }
            var sale = Data.Get<ISaleOrder>(SetType.SaleOrderItem, saleOrderId);
            return sale == null ? null : Composite(objectSetVersions, OrderContainer(sale));
        }

        /// <summary>
        /// The sale the container carries and the set it is stored in.
        /// </summary>
        private static (object Sale, SetType SetType) Sale(ISaleContainer container)
        {
            switch (container)
            {
                case ISaleEventContainer invoice: return (invoice.SaleEvent, SetType.InvoiceItem);
                case ISaleOrderContainer order: return (order.SaleOrder, SetType.SaleOrderItem);
                case ISaleQuoteContainer quote: return (quote.SaleQuote, SetType.SaleQuoteItem);
                default: return (null, SetType.None);
            }
        }

        public bool ProcessContainer(ISaleContainer container, out IEnumerable<IValidationResult> results, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId)
        {
            var (sale, setType) = Sale(container);
            var found = sale == null ? new List<IValidationResult>() : PurchaseEvents.Validate(sale);
            results = found;
            if (sale == null || found.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            PurchaseEvents.ConvertForeign(Data, sale);
            if (setType == SetType.InvoiceItem)
            {
                PurchaseEvents.ApplyReversal(Data, setType, sale);
                // The figures the customer's balance and aged analysis are worked out from.
                Record.Set(sale, "Number", Record.Get<string>(sale, "EventId"));
                Record.Set(sale, "Date", Record.Get<DateTime>(sale, "DateOccurred"));
                PurchaseEvents.ApplyTerms(Data, sale);
                Record.Set(sale, "BalanceDue", PurchaseEvents.BalanceDue(sale));
            }
            if (string.IsNullOrWhiteSpace(Record.Get<string>(sale, "EventId")))
            {
                Record.Set(sale, "EventId", SalesNumbering.Next(Data, setType == SetType.SaleOrderItem ? IdentifierSequenceEventType.Order : setType == SetType.SaleQuoteItem ? IdentifierSequenceEventType.Quote : IdentifierSequenceEventType.Sale));
            }
            RecurringSchedules.Used(Data, sale);
            var id = Data.Save(setType, sale);
            var saved = Data.Get<object>(setType, id);
            savedSaleId = id;
            savedSaleUId = Record.Get<Guid?>(saved, "UID") ?? Guid.Empty;
            savedCardId = Record.Get<int?>(saved, "CardId") ?? 0;
            savedEventId = Record.Get<string>(saved, "EventId");
            return true;
        }

        public void ProcessContainer(ISaleContainer container, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> results, ref savedSaleId, ref savedSaleUId, ref savedCardId, ref savedEventId);
            StopOnError(results);
        }

        public bool ProcessContainer(ISaleContainer container, out IEnumerable<IValidationResult> warnings)
        {
            int id = 0, cardId = 0;
            var uid = Guid.Empty;
            string eventId = null;
            return ProcessContainer(container, out warnings, ref id, ref uid, ref cardId, ref eventId);
        }

        public void ProcessContainer(ISaleContainer container)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> results);
            StopOnError(results);
        }

        private ICompositeObject<ISaleContainer> Reset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            switch (container)
            {
                case ISaleOrderContainer _: return GetCompositeObjectNewSaleOrderContainer(objectSetVersions, null);
                case ISaleQuoteContainer _: return GetCompositeObjectNewSaleQuoteContainer(objectSetVersions, null);
                default: return GetCompositeObjectNewSaleEventContainer(objectSetVersions, null);
            }
        }

        public ICompositeObject<ISaleContainer> ProcessContainerWithReset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> results, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId)
        {
            return ProcessContainer(container, out results, ref savedSaleId, ref savedSaleUId, ref savedCardId, ref savedEventId) ? Reset(container, objectSetVersions) : null;
        }

        public ICompositeObject<ISaleContainer> ProcessContainerWithReset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, ref int savedSaleId, ref Guid savedSaleUId, ref int savedCardId, ref string savedEventId)
        {
            var reset = ProcessContainerWithReset(container, objectSetVersions, out IEnumerable<IValidationResult> results, ref savedSaleId, ref savedSaleUId, ref savedCardId, ref savedEventId);
            StopOnError(results);
            return reset;
        }

        /// <summary>
        /// Saves the sale and lists each item it sells more of than was on hand without it, with
        /// the units short.
        /// </summary>
        public bool ProcessContainerWithNegativeInventoryCheck(ISaleContainer container, int saveEventId, bool dataRecordIsNew, List<SaleEventItemLineObject> saleItemLines, out IEnumerable<IValidationResult> results, out int savedSaleId, out Guid savedSaleUId, out int savedCardId, out string savedEventId, out IEnumerable<IBackOrderListSummary> backOrderList)
        {
            savedSaleId = 0;
            savedSaleUId = Guid.Empty;
            savedCardId = 0;
            savedEventId = null;
            var sale = (container as ISaleEventContainer)?.SaleEvent;
            var movements = InventoryLedger.Movements(Data).Where(m => sale == null || m.Type != InventorySourceType.Sale || m.EventRecordId != sale.Id).ToList();
            backOrderList = (sale?.Lines ?? new List<ISaleEventLineBase>()).OfType<ISaleEventItemLine>().Where(l => l.ItemId.HasValue)
                .GroupBy(l => l.ItemId.Value)
                .Select(g => (Item: Data.Get<IItem>(SetType.ItemItem, g.Key), Short: g.Sum(l => l.UnitCount) - movements.Where(m => m.ItemId == g.Key).Sum(m => m.Quantity), LocationId: g.First().LocationId))
                .Where(s => s.Item?.InventoriedItem != null && s.Short > 0m)
                .Select(s => Record.Create<IBackOrderListSummary>(new Dictionary<string, object>
                {
                    { nameof(IBackOrderListSummary.ItemId), s.Item.Id },
                    { nameof(IBackOrderListSummary.ItemNumber), s.Item.ItemNumber },
                    { nameof(IBackOrderListSummary.ItemName), s.Item.ItemName },
                    { nameof(IBackOrderListSummary.LocationId), s.LocationId ?? 0 },
                    { nameof(IBackOrderListSummary.Quantity), s.Short },
                    { nameof(IBackOrderListSummary.CanBuy), s.Item.PurchasedItem != null },
                    { nameof(IBackOrderListSummary.CanBackOrder), true },
                }))
                .ToList();
            return ProcessContainer(container, out results, ref savedSaleId, ref savedSaleUId, ref savedCardId, ref savedEventId);
        }

        public ICompositeObject<ISaleContainer> ProcessContainerWithNegativeInventoryCheckAndReset(ISaleContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, int saveEventId, bool dataRecordIsNew, List<SaleEventItemLineObject> saleItemLines, out IEnumerable<IValidationResult> results, out int savedSaleId, out Guid savedSaleUId, out int savedCardId, out string savedEventId, out IEnumerable<IBackOrderListSummary> backOrderList)
        {
            return ProcessContainerWithNegativeInventoryCheck(container, saveEventId, dataRecordIsNew, saleItemLines, out results, out savedSaleId, out savedSaleUId, out savedCardId, out savedEventId, out backOrderList)
                ? Reset(container, objectSetVersions) : null;
        }

        public IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document)
        {
            return InTrayContainerService.LinkDocument(Data, document);
        }

        public IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document)
        {
            return InTrayContainerService.UnlinkDocument(Data, document);
        }

        public IDocument GetDocumentMetadata(string documentId)
        {
            return InTrayContainerService.Document(Data, documentId);
        }

        public IConveyLinkedDocumentsContainer AddAttachments(ISaleContainer container)
        {
            return Record.Create<IConveyLinkedDocumentsContainer>();
        }

        public IDocument[] CopyLinkedDocumentsFromOrderToInvoice(Guid orderUID, Guid invoiceUID, Guid lifecycleUID)
        {
            return new IDocument[0];
        }
    }
}
