/*
 * Shared base for non-financial inventory event lines, exposing the item, location and job as UI
 * wrappers over the ids stored on the business object. Each wrapper is looked up through its
 * service on first read and cached. Setting one caches the given object and writes its Id to the
 * business object, or null when it is cleared. Unit count and reversal pass straight through.
 */
using System;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.Model.Facades.Locations;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems;
using VALNEVIK.Huxley.UI.API.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UINonFinancialInventoryEventLine : UIEntity<INonFinancialInventoryEventLine>
    {
        #region Fields
        /// <summary>
        /// Cached wrappers for the ids on the business object. Each stays null until its property
        /// is first read or set.
        /// </summary>
        private UIItem _item;
        private UILocation _location;
        private UIJob _job;
        #endregion
        #region Constructors
        public UINonFinancialInventoryEventLine() : base() { }

        public UINonFinancialInventoryEventLine(INonFinancialInventoryEventLine inventoryLine)
            : base(inventoryLine)
        {

        }
        #endregion

        #region Properties
        [BusinessEntityPropertyMapping("ItemId")]
        public UIItem Item
        {
            get
            {
                if (_item == null)
                {
                    // Resolved through the item service from the line's ItemId. Later reads reuse
                    // this object until the setter replaces it.
                    _item = BuildUIObject<IIntItemService, IItem, UIItem>(this.BusinessObject.ItemId);
                }

                return _item;
            }
            set
            {
                _item = value;

                // Clearing the item also clears ItemId, so the line keeps no stale id behind a
                // null wrapper.
                if (value != null)
                {
                    this.BusinessObject.ItemId = value.Id;
                }
                else
                {
                    this.BusinessObject.ItemId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping("LocationId")]
        public UILocation Location
        {
            get
            {
                if (_location == null)
                {
                    // Location and job follow the same lookup, cache and write-back pattern as
                    // Item, each through its own service.
                    _location = BuildUIObject<ILocationService, ILocation, UILocation>(this.BusinessObject.LocationId);
                }

                return _location;
            }
            set
            {
                _location = value;

                if (value != null)
                {
                    this.BusinessObject.LocationId = value.Id;
                }
                else
                {
                    this.BusinessObject.LocationId = null;
                }
            }
        }

        /// <summary>
        /// Decimal unit count, read and written directly on the business object with no conversion.
        /// </summary>
        public decimal UnitCount
        {
            get { return BusinessObject.UnitCount; }
            set { BusinessObject.UnitCount = value; }
        }
        #endregion
        #region Methods
        public void Reverse()
        {
           // Delegates to the business object and leaves the cached wrappers unchanged.
           this.BusinessObject.Reverse();
        }

        public new INonFinancialInventoryEventLine BusinessObject
        {
            get
            {
                return base.BusinessObject;
            }
        }

        public void InjectBusinessObject(INonFinancialInventoryEventLine businessObject)
        {
           base.InjectBusinessObject(businessObject);
        }
        #endregion

        #region Business Entity
        [BusinessEntityPropertyMapping("JobId")]
        public UIJob Job
        {
            get
            {
                if (_job == null)
                {
                    _job = BuildUIObject<IJobService, IJob, UIJob>(BusinessObject.JobId);
                }

                return _job;
            }
            set
            {
                _job = value;

                if (value != null)
                {
                    this.BusinessObject.JobId = value.Id;
                }
                else
                {
                    this.BusinessObject.JobId = null;
                }
            }
        }
        #endregion


    }
}
