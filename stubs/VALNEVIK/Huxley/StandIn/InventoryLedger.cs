// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stock movements of a company file, read from its stored inventory adjustments, builds,
    /// receipts, bills and sales of inventoried items: what is on hand and what it is worth is
    /// always the sum of these.
    /// </summary>
    public static class InventoryLedger
    {
        public static IEnumerable<InventoryMovement> Movements(CompanyFileData data)
        {
            var movements = new List<InventoryMovement>();
            var inventoried = new HashSet<int>(data.List<IItem>(SetType.ItemItem).Where(i => i.IsInventoried).Select(i => i.Id));
            foreach (var adjustment in data.List<IInventoryAdjustmentEvent>(SetType.InventoryAdjustmentEvent))
            {
                foreach (var line in adjustment.Lines.Where(l => l.ItemId.HasValue))
                {
                    movements.Add(Make(adjustment, adjustment.Id, adjustment.EventId, adjustment.DateOccurred, adjustment.Memo, InventorySourceType.InventoryAdjustment,
                        line.ItemId.Value, line.LocationId, line.UnitCount, line.TotalAmount));
                }
            }
            foreach (var build in data.List<IBuildItemEvent>(SetType.BuildItemEvent))
            {
                foreach (var line in build.Lines.Where(l => l.ItemId.HasValue))
                {
                    movements.Add(Make(build, build.Id, build.EventId, build.DateOccurred, build.Memo, InventorySourceType.BuildItem,
                        line.ItemId.Value, line.LocationId, line.UnitCount, line.TotalAmount));
                }
            }
            var bills = data.List<IPurchaseEvent>(SetType.PurchaseEvent).ToList();
            var receipts = data.List<IReceiveItemEvent>(SetType.ReceiveItemEvent).ToList();
            foreach (var receipt in receipts)
            {
                movements.AddRange(Received(data, receipt));
            }
            // A bill brings in what it buys at its net amount, less what was already received on
            // the order it was made from.
            foreach (var bill in bills)
            {
                foreach (var line in bill.Lines.OfType<IPurchaseEventItemLine>().Where(l => l.ItemId.HasValue && l.UnitCount != 0m))
                {
                    var received = receipts.Where(r => bill.SourcePurchaseOrderId.HasValue && Record.Get<int>(r, "PurchaseOrderId") == bill.SourcePurchaseOrderId.Value)
                        .SelectMany(r => r.Lines).Where(r => r.PurchaseOrderItemLineId == line.Id).Sum(r => r.UnitCount);
                    var quantity = line.UnitCount - received;
                    if (quantity != 0m)
                    {
                        movements.Add(Make(bill, bill.Id, bill.EventId, bill.DateOccurred, bill.Memo, InventorySourceType.Purchase,
                            line.ItemId.Value, line.LocationId, quantity, Math.Round((line.Amount?.Value ?? 0m) * quantity / line.UnitCount, 2, MidpointRounding.AwayFromZero)));
                    }
                }
            }
            // A sale takes its units out at the average cost of what is on hand before it (also
            // when that is below 0; with none, at the cost of what last came in): what came before
            // its date or was entered before it on its date.
            foreach (var sale in data.List<ISaleEvent>(SetType.InvoiceItem).OrderBy(s => s.DateOccurred.Date).ThenBy(RowVersion.Entered).ThenBy(s => s.Id).ToList())
            {
                foreach (var line in sale.Lines.OfType<ISaleEventItemLine>().Where(l => l.ItemId.HasValue && l.UnitCount != 0m))
                {
                    var cost = UnitCost(movements.Where(m => m.ItemId == line.ItemId.Value && (m.Date.Date < sale.DateOccurred.Date || m.Date.Date == sale.DateOccurred.Date && m.Entered < RowVersion.Entered(sale))).ToList());
                    movements.Add(Make(sale, sale.Id, sale.EventId, sale.DateOccurred, sale.Memo, InventorySourceType.Sale,
                        line.ItemId.Value, line.LocationId, -line.UnitCount, -Math.Round(line.UnitCount * cost, 2, MidpointRounding.AwayFromZero), line.JobId));
                }
            }
            return movements.Where(m => inventoried.Contains(m.ItemId)).ToList();
        }

        /// <summary>
        /// The items a receipt on a purchase order brought in, at the order line's unit price; an
        /// order made into a bill is read from the bill, whose lines keep the order's line ids.
        /// </summary>
        public static IEnumerable<InventoryMovement> Received(CompanyFileData data, IReceiveItemEvent receipt)
        {
            var orderId = Record.Get<int>(receipt, "PurchaseOrderId");
            var order = (object)data.Get<IPurchaseOrder>(SetType.PurchaseOrder, orderId) ?? data.List<IPurchaseEvent>(SetType.PurchaseEvent).FirstOrDefault(b => b.SourcePurchaseOrderId == orderId);
            foreach (var line in receipt.Lines)
            {
                var ordered = PurchaseEvents.Lines(order).FirstOrDefault(l => Record.Get<int>(l, "Id") == line.PurchaseOrderItemLineId && PurchaseEvents.Is(l, "ItemLine"));
                var itemId = ordered == null ? null : Record.Get<int?>(ordered, "ItemId");
                if (itemId.HasValue && data.Get<IItem>(SetType.ItemItem, itemId.Value)?.IsInventoried == true)
                {
                    yield return Make(receipt, Record.Get<int>(order, "Id"), Record.Get<string>(order, "EventId"), Record.Get<DateTime>(receipt, "DateOccurred"), Record.Get<string>(order, "Memo"), InventorySourceType.ReceiveItems,
                        itemId.Value, Record.Get<int?>(ordered, "LocationId"), line.UnitCount, line.UnitCount * (Record.Get<IMutableAmount>(ordered, "UnitAmount")?.Value ?? 0m));
                }
            }
        }

        public static decimal OnHand(CompanyFileData data, int itemId)
        {
            return Movements(data).Where(m => m.ItemId == itemId).Sum(m => m.Quantity);
        }

        public static decimal Value(CompanyFileData data, int itemId)
        {
            return Movements(data).Where(m => m.ItemId == itemId).Sum(m => m.Value);
        }

        /// <summary>
        /// The cost of one unit on hand, the cost a sale now takes.
        /// </summary>
        public static decimal AverageCost(CompanyFileData data, int itemId)
        {
            return UnitCost(Movements(data).Where(m => m.ItemId == itemId).ToList());
        }

        /// <summary>
        /// The value over the quantity of the movements (also when that is below 0); with none on
        /// hand, the cost of what last came in; 0 with nothing ever in.
        /// </summary>
        private static decimal UnitCost(List<InventoryMovement> movements)
        {
            var onHand = movements.Sum(m => m.Quantity);
            var last = movements.Where(m => m.Quantity > 0m).OrderBy(m => m.Date.Date).ThenBy(m => m.Entered).LastOrDefault();
            return onHand != 0m ? movements.Sum(m => m.Value) / onHand : last != null ? last.Value / last.Quantity : 0m;
        }

        public static int? PrimaryLocationId(CompanyFileData data)
        {
            return data.Find<ILocation>(SetType.Location, l => l.IsPrimary)?.Id;
        }

        /// <summary>
        /// The next inventory journal number: the company's inventory prefix and one more than
        /// the highest number adjustments and builds have used.
        /// </summary>
        public static string NextJournalNumber(CompanyFileData data)
        {
            var prefix = data.Single<IIntCompanySettings>(SetType.CompanySettings)?.InventoryPrefix ?? string.Empty;
            var used = data.List<IBusinessEventBase>(SetType.InventoryAdjustmentEvent)
                .Concat(data.List<IBusinessEventBase>(SetType.BuildItemEvent))
                .Select(e => e.EventId ?? string.Empty)
                .Where(e => e.StartsWith(prefix))
                .Select(e => int.TryParse(e.Substring(prefix.Length), out var number) ? number : 0)
                .DefaultIfEmpty(0)
                .Max();
            return prefix + (used + 1).ToString("000000");
        }

        private static InventoryMovement Make(object entry, int recordId, string eventId, DateTime date, string memo, InventorySourceType type, int itemId, int? locationId, decimal quantity, decimal value, int? jobId = null)
        {
            return new InventoryMovement
            {
                EventRecordId = recordId,
                EventId = eventId,
                Date = date,
                Entered = RowVersion.Entered(entry),
                Memo = memo,
                Type = type,
                ItemId = itemId,
                LocationId = locationId,
                Quantity = quantity,
                Value = value,
                JobId = jobId,
            };
        }
    }
}
