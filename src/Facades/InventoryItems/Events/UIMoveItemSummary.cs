/*
 * Wraps move-item summaries and their per-location quantities for an editing view.
 * UIMoveItemSummary passes item fields through to its business object and lazily builds a location
 * list from it. UIMoveItemLocation exposes the edited quantity beside the stored one, derives a
 * dirty flag from the two, and adds a rule on the edited quantity. The two list classes only wrap
 * sequences of these objects.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;


namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIMoveItemSummary : UIObject<IMoveItemSummary>
    {
        #region Fields

        /// <summary>
        /// Built on the first read of LocationList and reused on every later read.
        /// </summary>
        private IList<UIMoveItemLocation> _locationList;
        #endregion

        #region Constructors

        public UIMoveItemSummary() : base() { }

        public UIMoveItemSummary(IMoveItemSummary item)
            : base(item) { }

        #endregion Constructors

        #region Properties
        public Int32 ItemId
        {
            get { return BusinessObject.ItemId; }
        }
        public string ItemNumber
        {
            get { return BusinessObject.ItemNumber; }
            set
            {
                BusinessObject.ItemNumber = value;
            }
        }
        public string ItemName
        {
            get { return BusinessObject.ItemName; }
            set
            {
                BusinessObject.ItemName = value;
            }
        }
        public Double OnHand
        {
            get { return BusinessObject.OnHand; }
            set
            {
                BusinessObject.OnHand = value;
            }
        }
        public IList<UIMoveItemLocation> LocationList
        {
            get
            {
                if (_locationList == null)
                {
                    // Built as a UIMoveItemLocationList but exposed only through its IList
                    // interface.
                    _locationList = BuildUIObject<IMoveItemLocation, UIMoveItemLocationList>(BusinessObject.LocationList);
                }

                return _locationList;
            }
        }

        /// <summary>
        /// Held only on this wrapper and never passed to the business object.
        /// </summary>
        public decimal? OutOfBalance { get; set; }

        #endregion Properties    
    }

    public class UIMoveItemLocation : UIObject<IMoveItemLocation>
    {
        #region Constructors
        public UIMoveItemLocation() : base() { }

        public UIMoveItemLocation(IMoveItemLocation item)
            : base(item) { }
        #endregion
        #region Properties
        public Int32 LocationRecordId
        {
            get { return BusinessObject.LocationRecordId; }
        }
        public string LocationId
        {
            get { return BusinessObject.LocationId; }
        }

        public decimal? LocationQuantity
        {
            get
            {
                // Null means no quantity has been entered, and IsDirty treats it as zero.
                return BusinessObject.LocationQuantity;
            }
            set
            {
                BusinessObject.LocationQuantity = value;
            }
        }

        public decimal LocationQuantityInDB
        {
            get { return BusinessObject.LocationQuantityInDB; }
        }
        /// <summary>
        /// Compares the edited quantity with LocationQuantityInDB, reading a cleared quantity as
        /// zero. Null against a stored 0 is clean, null against a stored 5 is dirty, and 3 against
        /// 3 is clean.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                if (LocationQuantity.HasValue)
                {
                    return LocationQuantity.Value != LocationQuantityInDB;
                }
                else
                {
                    return decimal.Zero != LocationQuantityInDB;
                }
            }
        }
        /// <summary>
        /// Plain flag stored on the wrapper, not on the business object.
        /// </summary>
        public bool IsInvalid { get; set; }

        #endregion

        #region Overridden Methods
        protected override IEnumerable<IUIBusinessRuleDescriptor> ExtendUIRules(
            IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            // Base rules may come back null, in which case the result starts empty before the
            // extra rule is appended.
            uiRules = base.ExtendUIRules(uiRules);
            var uiRulesFromExtension = new List<IUIBusinessRuleDescriptor>();
            if (uiRules != null)
            {
                uiRulesFromExtension = new List<IUIBusinessRuleDescriptor>(uiRules);
            }

            // Registers the CommonBusinessRules.NullableDecimalMaxValue rule against
            // LocationQuantity with the single parameter shown, so the nullable quantity is
            // checked by that shared rule.
            IUIBusinessRuleDescriptor descriptor =
                    new UIBusinessRuleDescriptor(this.GetType(),
                            "LocationQuantity",
                            "CommonBusinessRules.NullableDecimalMaxValue",
                            "CommonBusinessRules.NullableDecimalMaxValue",
                            new List<Huxley.API.Core.Validation.RuleParameter>()
                             {
                                 new Huxley.API.Core.Validation.RuleParameter()
                                        {
                                                Name="",
                                                Value="9999999999999.999999"
                                        }
                             });

            uiRulesFromExtension.Add(descriptor);

            return uiRulesFromExtension;
        }
        #endregion
    }

    /// <summary>
    /// Plain wrapper list, and the summary's LocationList is built as one of these.
    /// </summary>
    public class UIMoveItemLocationList : UIObjectList<UIMoveItemLocation, IMoveItemLocation>
    {
        #region Constructors
        public UIMoveItemLocationList() : base() { }

        public UIMoveItemLocationList(IEnumerable<IMoveItemLocation> moveItemLocation)
            : base(moveItemLocation) { }
        #endregion
    }

    /// <summary>
    /// Wraps a sequence of move-item summaries as UIMoveItemSummary objects through the base list.
    /// </summary>
    public class UIMoveItemSummaryList : UIObjectList<UIMoveItemSummary, IMoveItemSummary>
    {
        #region Constructors
        public UIMoveItemSummaryList() : base() { }

        public UIMoveItemSummaryList(IEnumerable<IMoveItemSummary> moveItemSummary)
            : base(moveItemSummary) { }
        #endregion
    }

}
