// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Loads an item (or a new one) for the item screen and saves it. An item number is required
    /// and used once; each side of the item the user ticks needs its account.
    /// </summary>
    public class ItemContainerService : StandInService, IItemContainerService
    {
        public ItemContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ICompositeObject<IItemContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IItemContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var item = Data.Get<IItem>(SetType.ItemItem, id);
            return item == null ? null : Build(objectSetVersions, item);
        }

        public ICompositeObject<IItemContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return Build(objectSetVersions, Record.Create<IItem>());
        }

        public ICompositeObject<IItemContainer> GetCompositeObjectNewContainerByProductCode(IEnumerable<IObjectSetVersion> objectSetVersions, ProductCode productCode)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public bool ProcessContainer(IItemContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Validate(container.Item);
            if (warnings.Any())
            {
                return false;
            }
            Save(container.Item);
            return true;
        }

        public void ProcessContainer(IItemContainer container)
        {
            if (Validate(container.Item).Any(f => f.Severity == Severity.Error))
            {
                throw new HuxleyApplicationException(ExceptionCodes.UISomeError, "The item is not valid and was not saved.");
            }
            Save(container.Item);
        }

        private ICompositeObject<IItemContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, IItem item)
        {
            var container = new ItemContainer { Item = item, ItemRegisters = new List<IItemRegister>() };
            return CompositeBuilder.Build<IItemContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        private List<IValidationResult> Validate(IItem item)
        {
            var findings = new List<IValidationResult>();
            if (string.IsNullOrWhiteSpace(item.ItemNumber))
            {
                findings.Add(ValidationFinding.Error(item, nameof(IItem.ItemNumber), RuleCode.Required));
            }
            else if (Data.List<IItem>(SetType.ItemItem).Any(i => i.Id != item.Id && string.Equals(i.ItemNumber, item.ItemNumber, StringComparison.OrdinalIgnoreCase)))
            {
                findings.Add(ValidationFinding.Error(item, nameof(IItem.ItemNumber), RuleCode.NotUnique));
            }

            RequireAccount(findings, item, item.IsInventoried, item.AssetAccountId, nameof(IItem.AssetAccountId));
            RequireAccount(findings, item, item.IsSold, item.IncomeAccountId, nameof(IItem.IncomeAccountId));
            RequireAccount(findings, item, item.IsInventoried && item.IsSold, item.CostOfSalesAccountId, nameof(IItem.CostOfSalesAccountId));
            RequireAccount(findings, item, item.IsPurchased && !item.IsInventoried, item.ExpenseAccountId, nameof(IItem.ExpenseAccountId));
            return findings;
        }

        /// <summary>
        /// When the side is ticked its account must be a postable account of the file.
        /// </summary>
        private void RequireAccount(List<IValidationResult> findings, IItem item, bool needed, int? accountId, string propertyName)
        {
            if (!needed)
            {
                return;
            }
            if (!accountId.HasValue)
            {
                findings.Add(ValidationFinding.Error(item, propertyName, RuleCode.Required));
                return;
            }
            var account = Data.Get<IAccount>(SetType.AccountSet, accountId.Value);
            if (account == null || account.IsHeader)
            {
                findings.Add(ValidationFinding.Error(item, propertyName, RuleCode.RecordMissing));
            }
        }

        /// <summary>
        /// Stores the item; the saved id goes back onto the caller's item and its inventoried
        /// details, which belong to it.
        /// </summary>
        private void Save(IItem item)
        {
            var id = Data.Save(SetType.ItemItem, item);
            Record.Set(item, "Id", id);
            if (item.InventoriedItem != null)
            {
                Record.Set(item.InventoriedItem, "Id", id);
                Record.Set(item.InventoriedItem, "ItemId", id);
                if (item.InventoriedItem.ItemAutoBuild != null)
                {
                    Record.Set(item.InventoriedItem.ItemAutoBuild, "Id", id);
                    Record.Set(item.InventoriedItem.ItemAutoBuild, "BuiltInventoriedItemId", id);
                }
                Data.Save(SetType.ItemItem, item);
            }
        }
    }
}
