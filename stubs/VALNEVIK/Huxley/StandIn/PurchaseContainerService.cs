// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads and saves purchase quotes, orders and bills. A new one is numbered after the stored
    /// ones; saving checks the purchase's rules and stores it.
    /// </summary>
    public class PurchaseContainerService : StandInService, IPurchaseContainerService
    {
        public PurchaseContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ICompositeObject<IPurchaseContainer> Composite(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseContainer container)
        {
            return CompositeBuilder.Build(CompanyFile, objectSetVersions, container, false, out _);
        }

        private IPurchaseContainer WithSupplier(PurchaseContainer container, int? cardId)
        {
            if (cardId.HasValue && cardId != 0)
            {
                container.SelectedSupplier = Data.Get<ICard>(CardService.Cards, cardId.Value);
            }
            return container;
        }

        private static IEnumerable<IBusinessRuleDescriptor> NoRules => new List<IBusinessRuleDescriptor>();

        public ICompositeObject<IPurchaseContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IPurchaseContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewPurchaseBillContainer(objectSetVersions, null);
        }

        public ICompositeObject<IPurchaseContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            return GetPurchaseBillContainerById(objectSetVersions, id, false, false, 0);
        }

        public ICompositeObject<IPurchaseContainer> GetCompositeObjectNewPurchaseQuoteContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseQuoteResetParameters resetParameters)
        {
            return Composite(objectSetVersions, QuoteContainer(PurchaseEvents.NewPurchase<IPurchaseQuote, IPurchaseQuoteLineBase>(Data, SetType.PurchaseQuote)));
        }

        /// <summary>
        /// A stored quote; from a template (by its id or its recurring action's), a new quote made
        /// from the template.
        /// </summary>
        public ICompositeObject<IPurchaseContainer> GetPurchaseQuoteContainerByid(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isTemplate, int actionId)
        {
            if (isTemplate)
            {
                var template = RecurringSchedules.Template(Data, id, actionId);
                return template == null ? null : Composite(objectSetVersions, QuoteContainer(RecurringSchedules.Purchase<IPurchaseQuote, IPurchaseQuoteLineBase>(Data, SetType.PurchaseQuote, template, DateTime.Today)));
            }
            var quote = Data.Get<IPurchaseQuote>(SetType.PurchaseQuote, id);
            return quote == null ? null : Composite(objectSetVersions, QuoteContainer(quote));
        }

        private IPurchaseContainer QuoteContainer(IPurchaseQuote quote)
        {
            return WithSupplier(new PurchaseQuoteContainer { PurchaseQuote = quote, PurchaseQuoteRules = NoRules }, quote.CardId);
        }

        public ICompositeObject<IPurchaseContainer> GetCompositeObjectNewPurchaseOrderContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseOrderResetParameters resetParameters)
        {
            return Composite(objectSetVersions, OrderContainer(new PurchaseOrderContainer(), PurchaseEvents.NewPurchase<IPurchaseOrder, IPurchaseOrderLineBase>(Data, SetType.PurchaseOrder)));
        }

        /// <summary>
        /// A stored order; from a template (by its id or its recurring action's), a new order made
        /// from the template.
        /// </summary>
        public ICompositeObject<IPurchaseContainer> GetPurchaseOrderContainerByid(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isTemplate, int actionId)
        {
            if (isTemplate)
            {
                var template = RecurringSchedules.Template(Data, id, actionId);
                return template == null ? null : Composite(objectSetVersions, OrderContainer(new PurchaseOrderContainer(), RecurringSchedules.Purchase<IPurchaseOrder, IPurchaseOrderLineBase>(Data, SetType.PurchaseOrder, template, DateTime.Today)));
            }
            var order = Data.Get<IPurchaseOrder>(SetType.PurchaseOrder, id);
            return order == null ? null : Composite(objectSetVersions, OrderContainer(new PurchaseOrderContainer(), order));
        }

        private IPurchaseContainer OrderContainer(PurchaseOrderContainer container, IPurchaseOrder order)
        {
            container.PurchaseOrder = order;
            container.PurchaseOrderRules = NoRules;
            container.PurchaseOrderLineBaseRules = NoRules;
            container.PurchaseOrderFreightLineRules = NoRules;
            container.CashReceiptEventLineRules = NoRules;
            return WithSupplier(container, order.CardId);
        }

        public ICompositeObject<IPurchaseContainer> GetCompositeObjectNewPurchaseBillContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IPurchaseEventResetParameters resetParameters)
        {
            return Composite(objectSetVersions, BillContainer(PurchaseEvents.NewPurchase<IPurchaseEvent, IPurchaseEventLineBase>(Data, SetType.PurchaseEvent)));
        }

        /// <summary>
        /// A stored bill; as a reversal, a new bill with the same lines at the opposite amounts, applied
        /// to the original when it is saved; from
        /// a template (by its id or its recurring action's), a new bill made from the template.
        /// </summary>
        public ICompositeObject<IPurchaseContainer> GetPurchaseBillContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, bool isReversal, bool isTemplate, int actionId)
        {
            if (isTemplate)
            {
                var template = RecurringSchedules.Template(Data, id, actionId);
                return template == null ? null : Composite(objectSetVersions, BillContainer(RecurringSchedules.Bill(Data, template, DateTime.Today)));
            }
            var bill = Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, id);
            if (bill == null)
            {
                return null;
            }
            if (isReversal)
            {
                PurchaseEvents.Reverse(bill, BankingEvents.NextNumber(Data, SetType.PurchaseEvent));
            }
            return Composite(objectSetVersions, BillContainer(bill));
        }

        private IPurchaseContainer BillContainer(IPurchaseEvent bill)
        {
            return WithSupplier(new PurchaseBillContainer
            {
                PurchaseEvent = bill,
                PurchaseEventRules = NoRules,
                PurchaseEventLineBaseRules = NoRules,
                PurchaseEventFreightLineRules = NoRules,
                CashReceiptEventRules = NoRules,
            }, bill.CardId);
        }

        /// <summary>
        /// Receiving items starts from a new order whose items are received as they are entered.
        /// </summary>
        public ICompositeObject<IPurchaseContainer> GetCompositeObjectNewReceiveItemsContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IReceiveItemsResetParameters resetParameters)
        {
            return Composite(objectSetVersions, OrderContainer(new ReceiveItemsContainer(), PurchaseEvents.NewPurchase<IPurchaseOrder, IPurchaseOrderLineBase>(Data, SetType.PurchaseOrder)));
        }

        /// <summary>
        /// A stored order to receive items on: what its item lines have received so far, and a new
        /// receipt line for each of them.
        /// </summary>
        public ICompositeObject<IPurchaseContainer> GetReceiveItemsContainerById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var order = Data.Get<IPurchaseOrder>(SetType.PurchaseOrder, id);
            if (order == null)
            {
                return null;
            }
            var itemLines = order.Lines.OfType<IPurchaseOrderItemLine>().ToList();
            var received = Data.List<IReceiveItemEvent>(SetType.ReceiveItemEvent).Where(r => Record.Get<int>(r, "PurchaseOrderId") == id)
                .SelectMany(r => r.Lines).ToList();
            var container = new ReceiveItemsContainer
            {
                ReceiveItemEvent = ReceiveItemEvent(id, itemLines.Select(l => ReceiveLine(l.Id, received.Where(r => r.PurchaseOrderItemLineId == l.Id).Sum(r => r.UnitCount)))),
                NewReceiveItemEventLines = itemLines.Select(l => ReceiveLine(l.Id, 0m)).ToList(),
            };
            return Composite(objectSetVersions, OrderContainer(container, order));
        }

        private static IReceiveItemEventLine ReceiveLine(int orderLineId, decimal unitCount)
        {
            return Record.Create<IReceiveItemEventLine>(new Dictionary<string, object>
            {
                { nameof(IReceiveItemEventLine.PurchaseOrderItemLineId), orderLineId },
                { nameof(IReceiveItemEventLine.UnitCount), unitCount },
            });
        }

        private static IReceiveItemEvent ReceiveItemEvent(int orderId, IEnumerable<IReceiveItemEventLine> lines)
        {
            return Record.Create<IReceiveItemEvent>(new Dictionary<string, object>
            {
                { "PurchaseOrderId", orderId },
                { "DateOccurred", DateTime.Today },
                { nameof(IReceiveItemEvent.Lines), lines.ToList() },
            });
        }

        /// <summary>
        /// Stores the receipt of the units received now on the order's item lines. A receipt line
        /// the screen made itself names no order line; it is for the item line in its place.
        /// </summary>
        private void SaveReceipt(IReceiveItemsContainer container, IPurchaseOrder order)
        {
            var itemLines = order.Lines.OfType<IPurchaseOrderItemLine>().ToList();
            var lines = (container.NewReceiveItemEventLines ?? new List<IReceiveItemEventLine>()).ToList();
            for (var index = 0; index < lines.Count && index < itemLines.Count; index++)
            {
                if (lines[index].PurchaseOrderItemLineId == 0)
                {
                    Record.Set(lines[index], nameof(IReceiveItemEventLine.PurchaseOrderItemLineId), itemLines[index].Id);
                }
            }
            lines = lines.Where(l => l.UnitCount != 0m).ToList();
            if (lines.Count > 0)
            {
                Data.Save(SetType.ReceiveItemEvent, ReceiveItemEvent(order.Id, lines));
            }
        }

        /// <summary>
        /// An order made into a bill: the bill takes the order's details, lines (keeping their ids,
        /// so what was received on them stays with them) and what was paid on it, and names the
        /// order it came from; the order itself is gone.
        /// </summary>
        private IPurchaseEvent BillFromOrder(IPurchaseOrder order)
        {
            var bill = Record.Project<IPurchaseEvent>(order);
            Record.Set(bill, "Id", 0);
            Record.Set(bill, "IsConverted", false);
            Record.Set(bill, nameof(IPurchaseEvent.SourcePurchaseOrderId), (int?)order.Id);
            Record.Set(bill, nameof(IPurchaseEvent.Lines), order.Lines.Select(l => (IPurchaseEventLineBase)Record.Project(l, BillLineType(l))).ToList());
            Data.Delete(SetType.PurchaseOrder, order.Id);
            return PurchaseEvents.Save(Data, SetType.PurchaseEvent, bill);
        }

        /// <summary>
        /// The bill line type for an order line type (IPurchaseOrderItemLine to IPurchaseEventItemLine).
        /// </summary>
        private static Type BillLineType(object orderLine)
        {
            var lineType = orderLine.GetType().GetInterfaces().First(i => i.Name.StartsWith("IPurchaseOrder") && i.Name.EndsWith("Line") && !i.Name.EndsWith("FinancialLine") && !i.Name.EndsWith("LineBase"));
            return lineType.Assembly.GetType(lineType.Namespace + "." + lineType.Name.Replace("IPurchaseOrder", "IPurchaseEvent"));
        }

        private IPurchaseContainer OrderContainer(ReceiveItemsContainer container, IPurchaseOrder order)
        {
            container.PurchaseOrder = order;
            container.PurchaseOrderRules = NoRules;
            container.PurchaseOrderLineBaseRules = NoRules;
            container.PurchaseOrderFreightLineRules = NoRules;
            container.CashReceiptEventLineRules = NoRules;
            return WithSupplier(container, order.CardId);
        }

        /// <summary>
        /// The purchase the container carries and the set it is stored in.
        /// </summary>
        private static (object Purchase, SetType SetType) Purchase(IPurchaseContainer container)
        {
            switch (container)
            {
                case IPurchaseBillContainer bill: return (bill.PurchaseEvent, SetType.PurchaseEvent);
                case IPurchaseOrderContainer order: return (order.PurchaseOrder, SetType.PurchaseOrder);
                case IReceiveItemsContainer received: return (received.PurchaseOrder, SetType.PurchaseOrder);
                case IPurchaseQuoteContainer quote: return (quote.PurchaseQuote, SetType.PurchaseQuote);
                default: return (null, SetType.None);
            }
        }

        public bool ProcessContainer(IPurchaseContainer container, out IEnumerable<IValidationResult> results, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid)
        {
            var (purchase, setType) = Purchase(container);
            var found = purchase == null ? new List<IValidationResult>() : PurchaseEvents.Validate(purchase);
            results = found;
            savedId = 0;
            savedCardId = 0;
            savedEventId = null;
            savedLifecycleUid = Guid.Empty;
            savedPurchaseUid = Guid.Empty;
            if (purchase == null || found.Any(r => r.Severity == Severity.Error))
            {
                return false;
            }
            PurchaseEvents.ConvertForeign(Data, purchase);
            if (setType == SetType.PurchaseEvent)
            {
                PurchaseEvents.ApplyReversal(Data, setType, purchase);
            }
            var saved = PurchaseEvents.Save(Data, setType, purchase);
            if (saved is IPurchaseOrder converted && converted.IsConverted)
            {
                saved = BillFromOrder(converted);
            }
            savedId = Record.Get<int>(saved, "Id");
            if (container is IReceiveItemsContainer receipt)
            {
                SaveReceipt(receipt, (IPurchaseOrder)saved);
            }
            savedCardId = Record.Get<int?>(saved, "CardId") ?? 0;
            savedEventId = Record.Get<string>(saved, "EventId");
            savedLifecycleUid = Record.Get<Guid?>(saved, "LifecycleUID") ?? Guid.Empty;
            savedPurchaseUid = Record.Get<Guid?>(saved, "UID") ?? Guid.Empty;
            return true;
        }

        public void ProcessContainer(IPurchaseContainer container, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> results, out savedId, out savedCardId, out savedEventId, out savedLifecycleUid, out savedPurchaseUid);
            StopOnError(results);
        }

        public ICompositeObject<IPurchaseContainer> ProcessContainerWithReset(IPurchaseContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> results, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid)
        {
            if (!ProcessContainer(container, out results, out savedId, out savedCardId, out savedEventId, out savedLifecycleUid, out savedPurchaseUid))
            {
                return null;
            }
            switch (container)
            {
                case IPurchaseBillContainer _: return GetCompositeObjectNewPurchaseBillContainer(objectSetVersions, null);
                case IPurchaseOrderContainer _: return GetCompositeObjectNewPurchaseOrderContainer(objectSetVersions, null);
                case IReceiveItemsContainer _: return GetCompositeObjectNewReceiveItemsContainer(objectSetVersions, null);
                default: return GetCompositeObjectNewPurchaseQuoteContainer(objectSetVersions, null);
            }
        }

        public ICompositeObject<IPurchaseContainer> ProcessContainerWithReset(IPurchaseContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out int savedId, out int savedCardId, out string savedEventId, out Guid savedLifecycleUid, out Guid savedPurchaseUid)
        {
            var reset = ProcessContainerWithReset(container, objectSetVersions, out IEnumerable<IValidationResult> results, out savedId, out savedCardId, out savedEventId, out savedLifecycleUid, out savedPurchaseUid);
            StopOnError(results);
            return reset;
        }

        public bool ProcessContainer(IPurchaseContainer container, out IEnumerable<IValidationResult> warnings)
        {
            return ProcessContainer(container, out warnings, out _, out _, out _, out _, out _);
        }

        public void ProcessContainer(IPurchaseContainer container)
        {
            ProcessContainer(container, out IEnumerable<IValidationResult> results);
            StopOnError(results);
        }

        /// <summary>
        /// The supplier and its open orders and quotes.
        /// </summary>
        public IPurchasesCardInfo GetPurchasesCardInfo(int cardId)
        {
            var summaries = Data.List<IPurchaseOrder>(SetType.PurchaseOrder).Where(o => o.CardId == cardId).Cast<IBusinessObject>()
                .Concat(Data.List<IPurchaseQuote>(SetType.PurchaseQuote).Where(q => q.CardId == cardId).Cast<IBusinessObject>())
                .ToList();
            return Record.Create<IPurchasesCardInfo>(new Dictionary<string, object>
            {
                { nameof(IPurchasesCardInfo.SelectedCard), Data.Get<ICard>(CardService.Cards, cardId) },
                { nameof(IPurchasesCardInfo.OrderAndQuoteSummaries), summaries },
            });
        }

        public IConveyLinkedDocumentsContainer AddBillAttachments(IPurchaseBillContainer container)
        {
            return Record.Create<IConveyLinkedDocumentsContainer>();
        }

        public IDocument GetDocumentMetadata(string documentId)
        {
            return InTrayContainerService.Document(Data, documentId);
        }

        public IEnumerable<IValidationResult> LinkDocument(ILinkedDocument document)
        {
            return InTrayContainerService.LinkDocument(Data, document);
        }

        public IEnumerable<IValidationResult> UnlinkDocument(ILinkedDocument document)
        {
            return InTrayContainerService.UnlinkDocument(Data, document);
        }
    }
}
