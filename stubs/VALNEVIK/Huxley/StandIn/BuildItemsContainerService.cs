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
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Builds of items from components: components go out (negative counts) and the built items
    /// come in, and the amounts must balance. An auto build takes its components from the
    /// built item's component list, in proportion to the quantity to build.
    /// </summary>
    public class BuildItemsContainerService : StandInService, IBuildItemsContainerService
    {
        private const int UnitCostDecimals = 6;

        public BuildItemsContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IBuildItemsContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IBuildItemsContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, NewEvent());
        }

        public ICompositeObject<IBuildItemsContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var build = Data.Get<IBuildItemEvent>(SetType.BuildItemEvent, id);
            return build == null ? null : Build(objectSetVersions, build);
        }

        /// <summary>
        /// A new build that takes back the stored one: the same lines with counts and amounts
        /// negated.
        /// </summary>
        public ICompositeObject<IBuildItemsContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var original = Data.Get<IBuildItemEvent>(SetType.BuildItemEvent, id);
            if (original == null)
            {
                return null;
            }
            var reversal = NewEvent();
            Record.Set(reversal, nameof(IBuildItemEvent.IsReversal), true);
            reversal.Memo = "Reversal; " + original.Memo;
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

        public ICompositeObject<IBuildItemsContainer> GetAutoBuildItemCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions, IList<IAutoBuildItemSummary> autoBuildItemList)
        {
            var build = NewEvent();
            build.Memo = "Auto-Build Inventory";
            foreach (var summary in (autoBuildItemList ?? new List<IAutoBuildItemSummary>()).Where(s => s.QuantityToBeBuilt.GetValueOrDefault() > 0))
            {
                var item = Data.Get<IItem>(SetType.ItemItem, summary.ItemId);
                var autoBuild = item?.InventoriedItem?.ItemAutoBuild;
                if (autoBuild == null)
                {
                    continue;
                }
                var quantityToBuild = (decimal)summary.QuantityToBeBuilt.Value;
                var batches = quantityToBuild / (decimal)(autoBuild.QuantityBuilt > 0 ? autoBuild.QuantityBuilt : 1d);
                var componentsAmount = 0m;
                foreach (var component in autoBuild.ItemAutoBuildLine)
                {
                    var componentLine = Line(component.ComponentInventoriedItemId, -(decimal)component.ComponentQuantity * batches,
                        InventoryLedger.AverageCost(Data, component.ComponentInventoriedItemId));
                    componentsAmount += componentLine.TotalAmount;
                    build.Lines.Add(componentLine);
                }
                var builtLine = Line(item.Id, quantityToBuild, -componentsAmount / quantityToBuild);
                builtLine.TotalAmount = -componentsAmount;
                build.Lines.Add(builtLine);
            }
            return Build(objectSetVersions, build);
        }

        /// <summary>
        /// What a build line needs of its item: the lookup row, its default locations, its
        /// inventory account and its stock on hand and value.
        /// </summary>
        public IBuildItemLineContainer GetItemRequiredInfo(int itemId)
        {
            var item = Data.Get<IItem>(SetType.ItemItem, itemId);
            if (item == null)
            {
                return null;
            }
            var lookups = new PresentationLookupService(CompanyFile);
            var primaryLocationId = InventoryLedger.PrimaryLocationId(Data);
            var sellLocationId = item.InventoriedItem?.DefaultSellLocationId ?? primaryLocationId;
            var receiveLocationId = item.InventoriedItem?.DefaultReceiveLocationId ?? primaryLocationId;
            return Record.Create<IBuildItemLineContainer>(new Dictionary<string, object>
            {
                { nameof(IBuildItemLineContainer.ItemLookup), PresentationLookupService.ItemLookup(Data, item) },
                { nameof(IBuildItemLineContainer.DefaultSellLocation), sellLocationId.HasValue ? lookups.GetLocationLookupById(sellLocationId.Value) : null },
                { nameof(IBuildItemLineContainer.DefaultReceiveLocation), receiveLocationId.HasValue ? lookups.GetLocationLookupById(receiveLocationId.Value) : null },
                { nameof(IBuildItemLineContainer.InventoryAccountId), item.AssetAccountId },
                { nameof(IBuildItemLineContainer.OnHand), InventoryLedger.OnHand(Data, itemId) },
                { nameof(IBuildItemLineContainer.CurrentValue), InventoryLedger.Value(Data, itemId) },
            });
        }

        public bool ProcessContainer(IBuildItemsContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container.BuildItemEvent);
            if (warnings.Any())
            {
                return false;
            }
            Save(container.BuildItemEvent);
            return true;
        }

        public void ProcessContainer(IBuildItemsContainer container)
        {
            if (Validate(container.BuildItemEvent).Any(f => f.Severity == Severity.Error))
            {
                throw new HuxleyApplicationException(ExceptionCodes.UISomeError, "The build is not valid and was not saved.");
            }
            Save(container.BuildItemEvent);
        }

        private IBuildItemEvent NewEvent()
        {
            var build = Record.Create<IBuildItemEvent>();
            build.EventId = InventoryLedger.NextJournalNumber(Data);
            build.DateOccurred = DateTime.Today;
            return build;
        }

        private IBuildItemEventLine Line(int itemId, decimal unitCount, decimal unitAmount)
        {
            var item = Data.Get<IItem>(SetType.ItemItem, itemId);
            var line = Record.Create<IBuildItemEventLine>();
            line.ItemId = itemId;
            line.AccountId = item?.AssetAccountId;
            line.LocationId = InventoryLedger.PrimaryLocationId(Data);
            line.UnitCount = unitCount;
            line.UnitAmount = Math.Round(unitAmount, UnitCostDecimals, MidpointRounding.AwayFromZero);
            line.TotalAmount = Math.Round(unitCount * line.UnitAmount, 2, MidpointRounding.AwayFromZero);
            return line;
        }

        private ICompositeObject<IBuildItemsContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, IBuildItemEvent build)
        {
            var container = new BuildItemsContainer { BuildItemEvent = build, BuildItemsValidationRule = new List<IBusinessRuleDescriptor>() };
            return CompositeBuilder.Build<IBuildItemsContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private List<IValidationResult> Validate(IBuildItemEvent build)
        {
            var findings = new List<IValidationResult>();
            if (!build.Lines.Any())
            {
                findings.Add(ValidationFinding.Error(build, nameof(IBuildItemEvent.Lines), RuleCode.TooFewLines));
            }
            else if (build.Lines.Sum(l => l.TotalAmount) != 0m)
            {
                findings.Add(ValidationFinding.Error(build, nameof(IBuildItemEvent.Lines), RuleCode.OutOfBalance));
            }
            foreach (var line in build.Lines)
            {
                var item = line.ItemId.HasValue ? Data.Get<IItem>(SetType.ItemItem, line.ItemId.Value) : null;
                if (item == null || !item.IsInventoried)
                {
                    findings.Add(ValidationFinding.Error(line, nameof(IBuildItemEventLine.ItemId), line.ItemId.HasValue ? RuleCode.RecordMissing : RuleCode.Required));
                }
                else if (line.UnitCount < 0 && InventoryLedger.OnHand(Data, item.Id) + line.UnitCount < 0)
                {
                    findings.Add(ValidationFinding.Warning(line, nameof(IBuildItemEventLine.UnitCount), RuleCode.OutOfRange));
                }
            }
            return findings;
        }

        private void Save(IBuildItemEvent build)
        {
            if (string.IsNullOrEmpty(build.EventId))
            {
                build.EventId = InventoryLedger.NextJournalNumber(Data);
            }
            Record.Set(build, "Id", Data.Save(SetType.BuildItemEvent, build));
        }
    }
}
