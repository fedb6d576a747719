// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stock movements of a company file, read from its stored inventory adjustments and
    /// builds: what is on hand and what it is worth is always the sum of these.
    /// </summary>
    public static class InventoryLedger
    {
        public static IEnumerable<InventoryMovement> Movements(CompanyFileData data)
        {
            foreach (var adjustment in data.List<IInventoryAdjustmentEvent>(SetType.InventoryAdjustmentEvent))
            {
                foreach (var line in adjustment.Lines.Where(l => l.ItemId.HasValue))
                {
                    yield return Make(adjustment.Id, adjustment.EventId, adjustment.DateOccurred, adjustment.Memo, InventorySourceType.InventoryAdjustment,
                        line.ItemId.Value, line.LocationId, line.UnitCount, line.TotalAmount);
                }
            }
            foreach (var build in data.List<IBuildItemEvent>(SetType.BuildItemEvent))
            {
                foreach (var line in build.Lines.Where(l => l.ItemId.HasValue))
                {
                    yield return Make(build.Id, build.EventId, build.DateOccurred, build.Memo, InventorySourceType.BuildItem,
                        line.ItemId.Value, line.LocationId, line.UnitCount, line.TotalAmount);
                }
            }
            // Items received on a purchase order come in at the order line's unit price.
            foreach (var receipt in data.List<IReceiveItemEvent>(SetType.ReceiveItemEvent))
            {
                var order = data.Get<IPurchaseOrder>(SetType.PurchaseOrder, Record.Get<int>(receipt, "PurchaseOrderId"));
                foreach (var line in receipt.Lines)
                {
                    var ordered = order?.Lines.OfType<IPurchaseOrderItemLine>().FirstOrDefault(l => l.Id == line.PurchaseOrderItemLineId);
                    if (ordered?.ItemId != null)
                    {
                        yield return Make(order.Id, order.EventId, Record.Get<DateTime>(receipt, "DateOccurred"), order.Memo, InventorySourceType.ReceiveItems,
                            ordered.ItemId.Value, ordered.LocationId, line.UnitCount, line.UnitCount * (ordered.UnitAmount?.Value ?? 0m));
                    }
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
        /// The cost of one unit on hand (the value over the quantity); 0 with nothing on hand.
        /// </summary>
        public static decimal AverageCost(CompanyFileData data, int itemId)
        {
            var onHand = OnHand(data, itemId);
            return onHand > 0 ? Value(data, itemId) / onHand : 0m;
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

        private static InventoryMovement Make(int recordId, string eventId, DateTime date, string memo, InventorySourceType type, int itemId, int? locationId, decimal quantity, decimal value)
        {
            return new InventoryMovement
            {
                EventRecordId = recordId,
                EventId = eventId,
                Date = date,
                Memo = memo,
                Type = type,
                ItemId = itemId,
                LocationId = locationId,
                Quantity = quantity,
                Value = value,
            };
        }
    }
}
