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

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Inventory adjustments: a new one (numbered, or with a line per counted item at its unit
    /// cost), a stored one, or the reversal of one. Saving checks that each line has an
    /// inventoried item and an account, and warns when a line takes out more than is on hand.
    /// </summary>
    public class AdjustInventoryContainerService : StandInService, IAdjustInventoryContainerService
    {
        private const int UnitCostDecimals = 6;

        public AdjustInventoryContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IAdjustInventoryContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IAdjustInventoryContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, NewEvent());
        }

        public ICompositeObject<IAdjustInventoryContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IEnumerable<int> inventoryCountItemIds)
        {
            var adjustment = NewEvent();
            var primaryLocationId = InventoryLedger.PrimaryLocationId(Data);
            foreach (var itemId in inventoryCountItemIds ?? Enumerable.Empty<int>())
            {
                var line = Record.Create<IInventoryAdjustmentEventLine>();
                line.ItemId = itemId;
                line.LocationId = primaryLocationId;
                line.UnitAmount = Math.Round(InventoryLedger.AverageCost(Data, itemId), UnitCostDecimals, MidpointRounding.AwayFromZero);
                adjustment.Lines.Add(line);
            }
            return Build(objectSetVersions, adjustment);
        }

        public ICompositeObject<IAdjustInventoryContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var adjustment = Data.Get<IInventoryAdjustmentEvent>(SetType.InventoryAdjustmentEvent, id);
            return adjustment == null ? null : Build(objectSetVersions, adjustment);
        }

        /// <summary>
        /// A new adjustment that takes back what the stored one did: the same lines with the
        /// quantity and amount negated.
        /// </summary>
        public ICompositeObject<IAdjustInventoryContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var original = Data.Get<IInventoryAdjustmentEvent>(SetType.InventoryAdjustmentEvent, id);
            if (original == null)
            {
                return null;
            }
            var reversal = NewEvent();
            Record.Set(reversal, nameof(IInventoryAdjustmentEvent.IsReversal), true);
            reversal.Memo = "Reversal; " + original.Memo;
            reversal.CategoryId = original.CategoryId;
            foreach (var line in original.Lines)
            {
                var reversed = Record.Copy(line);
                Record.Set(reversed, "Id", 0);
                reversed.UnitCount = -line.UnitCount;
                reversed.TotalAmount = -line.TotalAmount;
                reversal.Lines.Add(reversed);
            }
            return Build(objectSetVersions, reversal);
        }

        public bool ProcessContainer(IAdjustInventoryContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container.InventoryAdjustmentEvent);
            if (warnings.Any())
            {
                return false;
            }
            Save(container.InventoryAdjustmentEvent);
            return true;
        }

        public void ProcessContainer(IAdjustInventoryContainer container)
        {
            if (Validate(container.InventoryAdjustmentEvent).Any(f => f.Severity == Severity.Error))
            {
                throw new HuxleyApplicationException(ExceptionCodes.UISomeError, "The inventory adjustment is not valid and was not saved.");
            }
            Save(container.InventoryAdjustmentEvent);
        }

        private IInventoryAdjustmentEvent NewEvent()
        {
            var adjustment = Record.Create<IInventoryAdjustmentEvent>();
            adjustment.EventId = InventoryLedger.NextJournalNumber(Data);
            adjustment.DateOccurred = DateTime.Today;
            return adjustment;
        }

        private ICompositeObject<IAdjustInventoryContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, IInventoryAdjustmentEvent adjustment)
        {
            var container = new AdjustInventoryContainer
            {
                InventoryAdjustmentEvent = adjustment,
                InventoryAdjustmentValidationRules = new List<IBusinessRuleDescriptor>(),
                InventoryAdjustmentLineValidationRules = new List<IBusinessRuleDescriptor>(),
            };
            return CompositeBuilder.Build<IAdjustInventoryContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private List<IValidationResult> Validate(IInventoryAdjustmentEvent adjustment)
        {
            var findings = new List<IValidationResult>();
            if (!adjustment.Lines.Any())
            {
                findings.Add(ValidationFinding.Error(adjustment, nameof(IInventoryAdjustmentEvent.Lines), RuleCode.TooFewLines));
            }
            foreach (var line in adjustment.Lines)
            {
                var item = line.ItemId.HasValue ? Data.Get<IItem>(SetType.ItemItem, line.ItemId.Value) : null;
                if (item == null || !item.IsInventoried)
                {
                    findings.Add(ValidationFinding.Error(line, nameof(IInventoryAdjustmentEventLine.ItemId), line.ItemId.HasValue ? RuleCode.RecordMissing : RuleCode.Required));
                }
                else if (line.UnitCount < 0 && InventoryLedger.OnHand(Data, item.Id) + line.UnitCount < 0)
                {
                    findings.Add(ValidationFinding.Warning(line, nameof(IInventoryAdjustmentEventLine.UnitCount), RuleCode.OutOfRange));
                }
                if (!line.AccountId.HasValue)
                {
                    findings.Add(ValidationFinding.Error(line, nameof(IInventoryAdjustmentEventLine.AccountId), RuleCode.Required));
                }
            }
            return findings;
        }

        private void Save(IInventoryAdjustmentEvent adjustment)
        {
            if (string.IsNullOrEmpty(adjustment.EventId))
            {
                adjustment.EventId = InventoryLedger.NextJournalNumber(Data);
            }
            Record.Set(adjustment, "Id", Data.Save(SetType.InventoryAdjustmentEvent, adjustment));
        }
    }
}
