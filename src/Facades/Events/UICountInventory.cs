/*
 * Wraps an inventory count summary so the UI can bind to it. Item, location and account values are
 * read-only pass-throughs to the business object, while Counted is editable and is written
 * straight back to it. Difference and the two Group strings are derived on each read from those
 * values. ExtendUIRules adds an upper and a lower decimal bound on Counted to whatever rules the
 * base class supplies.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Core.Serializer;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Buyers;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Model.Facades.Accounts;
using VALNEVIK.Huxley.UI.Model.Facades.Items;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UICountInventory : UIObject<ICountInventorySummary>
    {
        public UICountInventory()
        {
        }

        public UICountInventory(ICountInventorySummary item)
            : base(item)
        {
        }

        public int ItemId
        {
            get
            {
                return this.BusinessObject.ItemId;
            }
        }

        public string ItemNumber
        {
            get
            {
                return this.BusinessObject.ItemNumber;
            }
        }

        public string ItemName
        {
            get
            {
                return this.BusinessObject.ItemName;
            }
        }

        public double OnHand
        {
            get
            {
                // OnHand is nullable on the business object, and a missing value reads as 0, so
                // Difference treats an item with no recorded stock as zero on hand.
                return this.BusinessObject.OnHand.GetValueOrDefault();
            }
        }

        public int InventoriedAccountId
        {
            get
            {
                return this.BusinessObject.InventoriedAccountId;
            }
        }

        /// <summary>
        /// Unlike InventoriedAccountId, this value lives only on the wrapper and is never read from
        /// or written to the business object, so a new wrapper for the same summary starts at 0.
        /// </summary>
        public int InventoryAdjustmentAccountId
        {
            get;
            set;
        }

        public int LocationId
        {
            get
            {
                return this.BusinessObject.LocationId;
            }
        }

        public string LocationIdentifier
        {
            get
            {
                return this.BusinessObject.LocationIdentifier;
            }
        }

        public string LocationName
        {
            get
            {
                return this.BusinessObject.LocationName;
            }
        }

        public decimal Counted
        {
            get
            {
                return this.BusinessObject.Counted;
            }
            set
            {
                // The value is written straight to the business object, so Difference reflects it
                // on the next read.
                this.BusinessObject.Counted = value;
            }
        }

        public decimal Difference
        {
            get
            {
                // OnHand is a double and is converted to decimal before subtracting. For example,
                // counted 12.5 with 10 on hand gives 2.5, and a negative result means fewer items
                // were counted than are on hand.
                return this.Counted - (decimal)this.OnHand;
            }
        }

        public string GroupItem
        {
            get
            {
                // The number and the name are joined by a tab padded with spaces, for example
                // "A100 \t Widget", so rows can be grouped by item. GroupLocation does the same
                // for locations.
                return this.ItemNumber + " \t " + this.ItemName;
            }
        }

        public string GroupLocation
        {
            get
            {
                return this.LocationIdentifier + " \t " + this.LocationName;
            }
        }

        protected override System.Collections.Generic.IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // The base rules are kept first. A null result from the base gives an empty list
            // instead of failing the copy.
            uiRules = base.ExtendUIRules(uiRules);

            var list = new List<IUIBusinessRuleDescriptor>();

            if (uiRules != null)
            {
                list = new System.Collections.Generic.List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // Each bound is passed as a string parameter to a shared common rule and is registered
            // against this wrapper's runtime type and the Counted property.
            IUIBusinessRuleDescriptor desc = new UIBusinessRuleDescriptor(GetType(), "Counted", "CommonBusinessRules.DecimalMaxValue", "CommonBusinessRules.DecimalMaxValue", new List<VALNEVIK.Huxley.API.Core.Validation.RuleParameter>() { new VALNEVIK.Huxley.API.Core.Validation.RuleParameter() { Name = "", Value = "9999999999999.999999" } });
            list.Add(desc);
            desc = new UIBusinessRuleDescriptor(GetType(), "Counted", "CommonBusinessRules.DecimalMinValue", "CommonBusinessRules.DecimalMinValue", new List<VALNEVIK.Huxley.API.Core.Validation.RuleParameter>() { new VALNEVIK.Huxley.API.Core.Validation.RuleParameter() { Name = "", Value = "-999999999999.999999" } });
            list.Add(desc);

            return list;
        }
    }
}
