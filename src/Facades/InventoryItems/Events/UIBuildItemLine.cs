/*
 * UI facade over one line of a build-item event, keeping unit cost, quantity and total amount
 * consistent with each other and filling item cost, account and default location when an item is
 * chosen. Editing any of the three numbers recomputes the others under a re-entrancy flag and
 * marks the parent event dirty, so the parent must be injected before those setters run. Choosing
 * an item asks the build-items container service for its stock figures and default locations, then
 * derives the unit cost from them; job and location facades are loaded lazily from the context's
 * lookup cache or the lookup service.
 */
using System;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIBuildItemLine : UIEntity<IBuildItemEventLine>
    {
        /// <summary>
        /// True while one of the amount setters is updating the others, so the nested sets only
        /// store their value and do not recompute back.
        /// </summary>
        private bool _blnChanging;
        private const int AmtDecimal = 2;
        private const int UnitCostDecimal = 6;
        
        public UIBuildItemLine()
        {
            _blnChanging = false;
        }

        public UIBuildItemLine(IBuildItemEventLine autoBuildLine)
            : base(autoBuildLine)
        {
            _blnChanging = false;
        }

        /// <summary>
        /// Maps a missing id to 0, so an unset item, location or job reads as 0.
        /// </summary>
        private int checkNullInt(int? intId)
        {
            if (intId.HasValue)
                return intId.Value;
            return 0;
        }

        #region EntityFacade Fields

        public int ItemId
            {
                get { return checkNullInt(BusinessObject.ItemId); }
                set { BusinessObject.ItemId = value; }
            }

        public int LocationId
        {
            get { return checkNullInt(BusinessObject.LocationId); }
            set { BusinessObject.LocationId = value; }
        }

        [BusinessEntityPropertyMapping(typeof(IBuildItemEventLine), "UnitAmount")]
        public decimal UnitAmount
        {
            get { return BusinessObject.UnitAmount; }
            set
            {
                BusinessObject.UnitAmount = value;

                if (!_blnChanging)
                {
                    _parentEvent.IsDirty = true;
                    _blnChanging = true;

                    // With UnitAmount 2.5 and UnitCount 4 the amount becomes 10.00; a zero count
                    // leaves the amount untouched.
                    if (UnitCount != 0M)
                        Amount = Math.Round(UnitAmount * UnitCount, AmtDecimal);
                    
                    _blnChanging = false;
                }
            }
        }

        [BusinessEntityPropertyMapping("TotalAmount")]
        public decimal Amount
        {
            get { return BusinessObject.TotalAmount; }
            set
            {
                BusinessObject.TotalAmount = value;

                if (!_blnChanging)
                {
                    _parentEvent.IsDirty = true;
                    _blnChanging = true;

                    // Amount 10 over 3 units gives a unit cost of 3.333333 at six decimals; an
                    // amount of -10 over 4 units gives -2.5, and the sign is then moved onto the
                    // count, leaving 2.5 per unit and -4 units.
                    if (UnitCount != 0M)
                    {
                        UnitAmount = Math.Round(Amount / UnitCount, UnitCostDecimal);
                        if (UnitAmount < 0)
                        {
                            UnitCount *= -1;
                            UnitAmount *= -1;
                        }
                    }
                    
                    _blnChanging = false;
                }
            }
        }

        [BusinessEntityPropertyMapping("UnitCount")]
        public decimal UnitCount
        {
            get { return BusinessObject.UnitCount; }
            set
            {
                BusinessObject.UnitCount = value;

                if (!_blnChanging)
                {
                    _parentEvent.IsDirty = true;
                    _blnChanging = true;

                    if (UnitCount != 0M)
                        Amount = Math.Round(UnitAmount * UnitCount, AmtDecimal);

                    _blnChanging = false;
                }
                // Runs on every count change, including nested ones, so a first positive or
                // negative count can pick the default receive or sell location.
                SetDefaultLocation();
            }
        }

        public int JobId
        {
            get { return checkNullInt(BusinessObject.JobId); }
            set { BusinessObject.JobId = value; }
        }
        
        [BusinessEntityPropertyMapping("Description")]
        public string Memo
        {
            get { return BusinessObject.Description; }
            set { BusinessObject.Description = value; }
        }

        [BusinessEntityPropertyMapping("ItemId")]
        public UIItemLookup ItemLookup
        {
            get
            {
                // The lookup is fetched once per facade; a 0 id leaves it null without a fetch,
                // and a null id returns null.
                if (_itemLookup == null)
                {
                    if (BusinessObject.ItemId != 0)
                    {
                        if (!BusinessObject.ItemId.HasValue)
                            return null;
                        _itemLookup = new UIItemLookup(LookupService().GetItemLookupById(ItemId));
                        FilledItem(_itemLookup);

                    }

                }
                return _itemLookup;
            }
            set
            {

                // Clearing the item resets the stored id without marking the parent dirty;
                // choosing one marks it dirty first so FilledItem goes on to apply the item's
                // data.
                if (value == null)
                {
                    _itemLookup = null;
                    BusinessObject.ItemId = null;
                    return;
                }
                _parentEvent.IsDirty = true;
                _itemLookup = value;
                FilledItem(_itemLookup);
            }
        }

        /// <summary>
        /// Alternative to the ItemLookup setter that uses item data already supplied by the caller,
        /// so FilledItem does not need to call the container service.
        /// </summary>
        public void SetupItemLookup(IBuildItemLineContainer buildItemLineContainer)
        {
            _itemLookup = BuildUIObject<IItemLookup, UIItemLookup>(buildItemLineContainer.ItemLookup);
            FilledItem(_itemLookup, buildItemLineContainer);
        }

        private void FilledItem(UIItemLookup itemLookup, IBuildItemLineContainer buildItemLineContainer = null)
        {
            // Item data is only applied while a parent event exists and is dirty, so reading the
            // ItemLookup getter on an unedited event does not overwrite its stored costs.
            if (_parentEvent == null)
                return;
            if (!_parentEvent.IsDirty)
                return;

            if(buildItemLineContainer == null)
                buildItemLineContainer = BuildItemsContainerService.GetItemRequiredInfo(itemLookup.Id);
            //calculate UnitAmount if item has OnHand qty available

            _defaultSellLocation = buildItemLineContainer.DefaultSellLocation;
            _defaultReceiveLocation = buildItemLineContainer.DefaultReceiveLocation;

            BusinessObject.ItemId = itemLookup.Id;
            // The line's account comes from the item's inventory account whenever an item is
            // filled, reversals included.
            BusinessObject.AccountId = buildItemLineContainer.InventoryAccountId;

            if (!_parentEvent.isReverse)
            {
                if (buildItemLineContainer.OnHand > 0)
                {
                    // For a new event with CurrentValue 100 and OnHand 3 the unit cost is
                    // 33.333333; an item that is the component of an auto-build event keeps the
                    // cost it already has.
                    if (_parentEvent.IsNew)
                    {
                        var isAutoBuildComponent = false;
                        if(_parentEvent.isFromAutoBuild)
                            if(AutoBuildItemComponent != null)
                                if ((AutoBuildItemComponent.ItemId == this.ItemId))
                                    isAutoBuildComponent = true;
                        if(!isAutoBuildComponent)
                            UnitAmount = Math.Round(buildItemLineContainer.CurrentValue / buildItemLineContainer.OnHand, UnitCostDecimal);
                    }
                    else
                    {
                        //recalculate the cost based on the current amount on line
                        if (UnitCount != 0)
                        {
                            // Unlike the Amount setter this division is not rounded, and a
                            // negative result again moves the sign onto the count.
                            UnitAmount = Amount / UnitCount;
                            if (UnitAmount < 0)
                            {
                                UnitCount *= -1;
                                UnitAmount *= -1;
                            }
                        }
                    }
                }

                // Recomputes the amount from the final unit cost, so with 33.333333 per unit and 2
                // units it is 66.67; this also runs when OnHand is 0 or less and the unit cost was
                // left as it was.
                if (UnitCount != 0)
                    Amount = Math.Round(UnitAmount * UnitCount, AmtDecimal);

                SetDefaultLocation();
            }
        }

        private void SetDefaultLocation()
        {
            if (Location == null && LocationId == 0)
            {
                // Positive counts take the item's default receive location, negative counts its
                // default sell location, and a zero count or missing default leaves the location
                // unset; an existing location is never replaced.
                var loc = UnitCount > 0 ? _defaultReceiveLocation : UnitCount < 0 ? _defaultSellLocation : null;
                if (loc == null)
                    return;
                Location = new UILocationLookup(loc);
            }
        }

        [BusinessEntityPropertyMapping("JobId")]
        public UIJobLookup Job
        {
            get
            {
                // Loaded once; null or 0 job ids give null, and a lookup already held by the
                // context is reused before asking the lookup service.
                if (_job == null)
                {
                    if (BusinessObject.JobId != null)
                    {
                        if (BusinessObject.JobId != 0)
                        {
                            IJobLookup theJob;
                            if (!Context.TryGetLookupObject(BusinessObject.JobId.Value, out theJob))
                            {
                                theJob = LookupService().GetJobLookupById(BusinessObject.JobId.Value);
                            }
                            _job = new UIJobLookup(theJob);
                            _job.SetContext(Context);
                        }
                    }

                }
                return _job;
            }
            set
            {
                _job = value;
                if (value != null)
                {
                    _parentEvent.IsDirty = true;
                    BusinessObject.JobId = value.Id;
                }
                else
                {
                    BusinessObject.JobId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("LocationId")]
        public UILocationLookup Location
        {
            get
            {
                // Same caching as Job: the context's lookup cache is tried before the lookup
                // service, and null or 0 ids leave the location null.
                if (_location == null)
                {
                    if (BusinessObject.LocationId != null)
                    {
                        if (BusinessObject.LocationId != 0)
                        {
                            ILocationLookup theLocation;
                            if (
                                !Context.TryGetLookupObject(BusinessObject.LocationId.Value,
                                    out theLocation))
                            {
                                theLocation = LookupService().GetLocationLookupById(BusinessObject.LocationId.Value);
                            }
                            _location = new UILocationLookup(theLocation);
                            _location.SetContext(Context);
                        }
                    }
                }
                return _location;
            }
            set
            {
                _location = value;
                // Setting a location marks the parent dirty, while clearing it only resets the
                // stored id.
                if (value != null)
                {
                    _parentEvent.IsDirty = true;
                    BusinessObject.LocationId = value.Id;
                }
                else
                {
                    BusinessObject.LocationId = null;
                }
            }
        }


        #endregion
        private UIItemLookup _itemLookup;
        private ILocationLookup _defaultSellLocation;
        private ILocationLookup _defaultReceiveLocation;
        private UIJobLookup _job;
        private UILocationLookup _location;
        private UIBuildItem _parentEvent;
        /// <summary>
        /// Set for lines of an auto-build event; FilledItem compares its ItemId with this line's
        /// item to keep the component's unit cost.
        /// </summary>
        public IAutoBuildItemComponent AutoBuildItemComponent { get; set; }
        
        public void InjectParentUIEvent(UIBuildItem eventObject)
        {
            _parentEvent = eventObject;
        }

        IPresentationInventoryService _inventoryService;
        public IPresentationInventoryService InventoryService
        {
            get
            {
                // Created once: a line with a parent shares the parent's service, otherwise one is
                // made from the context; the choice is fixed at first access.
                if (_inventoryService == null)
                {
                    if (_parentEvent == null)
                    {
                        _inventoryService = Context.CreateService<IPresentationInventoryService>();
                    }
                    else
                    {
                        _inventoryService = _parentEvent.InventoryService;
                    }

                }
                return _inventoryService;
            }
        }

        IBuildItemsContainerService _buildItemContainerService;
        private IBuildItemsContainerService BuildItemsContainerService
        {
            get
            {
                // Created from the context on first use and reused for later item fills.
                if (_buildItemContainerService == null)
                {
                    _buildItemContainerService = Context.CreateService<IBuildItemsContainerService>();
                }
                return _buildItemContainerService;
            }
        }
    }

}
