// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The item register: the stock movements of one item (or all) between two dates, each with
    /// the quantity on hand and the value after it.
    /// </summary>
    public class ItemRegisterContainerService : StandInService, IItemRegisterContainerService
    {
        public ItemRegisterContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IItemRegisterContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetItemRegisterList(objectSetVersions, DateTime.Today, DateTime.MinValue, DateTime.MaxValue, null);
        }

        public ICompositeObject<IItemRegisterContainer> GetItemRegisterList(IEnumerable<IObjectSetVersion> objectSetVersions, DateTime today, DateTime fromDate, DateTime toDate, int? itemId)
        {
            var items = Data.List<IItem>(SetType.ItemItem).ToDictionary(i => i.Id);
            var rows = new List<IItemRegisterSummary>();
            // Of the movements, bills and sales post to the ledger, so they can be reconciled.
            var reconciled = Ledger.Lines(Data).Where(l => l.IsEntryReconciled).Select(l => (l.SourceJournal, l.EventId)).ToList();
            foreach (var itemMovements in InventoryLedger.Movements(Data)
                .Where(m => !itemId.HasValue || m.ItemId == itemId.Value)
                .GroupBy(m => m.ItemId))
            {
                decimal onHand = 0m, value = 0m;
                foreach (var movement in itemMovements.OrderBy(m => m.Date).ThenBy(m => m.Entered))
                {
                    onHand += movement.Quantity;
                    value += movement.Value;
                    if (movement.Date.Date < fromDate.Date || movement.Date.Date > toDate.Date)
                    {
                        continue;
                    }
                    var source = movement.Type == InventorySourceType.Purchase ? SourceJournalType.Purchases : movement.Type == InventorySourceType.Sale ? SourceJournalType.Sales : SourceJournalType.Inventory;
                    var allowed = !reconciled.Contains((source, movement.EventRecordId));
                    rows.Add(Record.Create<IItemRegisterSummary>(new Dictionary<string, object>
                    {
                        { nameof(IItemRegisterSummary.Id), movement.EventRecordId },
                        { nameof(IItemRegisterSummary.Date), (DateTime?)movement.Date },
                        { nameof(IItemRegisterSummary.Source), movement.Type == InventorySourceType.BuildItem ? "BI" : source == SourceJournalType.Sales ? "SJ" : source == SourceJournalType.Purchases ? "PJ" : "IJ" },
                        { nameof(IItemRegisterSummary.IDNo), movement.EventId },
                        { nameof(IItemRegisterSummary.ItemNumber), items.TryGetValue(movement.ItemId, out var item) ? item.ItemNumber : null },
                        { nameof(IItemRegisterSummary.Memo), movement.Memo },
                        { nameof(IItemRegisterSummary.Quantity), (double?)(double)movement.Quantity },
                        { nameof(IItemRegisterSummary.Amount), (decimal?)movement.Value },
                        { nameof(IItemRegisterSummary.OnHand), (double?)(double)onHand },
                        { nameof(IItemRegisterSummary.CurrentValue), (decimal?)value },
                        { nameof(IItemRegisterSummary.Type), movement.Type },
                        { nameof(IItemRegisterSummary.IsBusinessEventAllowChange), allowed },
                        { nameof(IItemRegisterSummary.IsBusinessEventAllowDelete), allowed },
                    }));
                }
            }
            var container = new ItemRegisterContainer { ItemRegisterList = rows.OrderBy(r => r.Date).ThenBy(r => r.ItemNumber).ToList() };
            return CompositeBuilder.Build<IItemRegisterContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }
    }
}
