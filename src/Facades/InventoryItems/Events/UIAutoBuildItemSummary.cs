/*
 * Wraps an auto-build item summary for display, passing its identity and stock figures through and
 * reading null quantities as zero. QuantityToBeBuilt is the one derived value. A stored quantity
 * is returned as is. A missing or near-zero one is replaced by the shortfall below the restock
 * alert level, but only while FirstLoaded is true. Callers clear FirstLoaded to stop that
 * suggestion.
 */
using System;
using System.Collections.Generic;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.API.Entities.Maps;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.UI.API.Enums;

using UIValidationCode = VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Memorization.UIValidationCode;


namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events
{
    public class UIAutoBuildItemSummary : UIObject<VALNEVIK.Huxley.Presentation.API.PresentationEntities.IAutoBuildItemSummary>
    {
        #region Private Members
        private bool _firstLoad = true;
        /// <summary>
        /// Tolerance for treating a stored build quantity as zero, so both 0.0005 and -0.0005 count
        /// as unset.
        /// </summary>
        private readonly double NearZero = 0.001;
        #endregion

        #region Constructors

        public UIAutoBuildItemSummary() : base() { }

        public UIAutoBuildItemSummary(VALNEVIK.Huxley.Presentation.API.PresentationEntities.IAutoBuildItemSummary AutoBuildItem)
            : base(AutoBuildItem) { }

        #endregion Constructors

        #region Properties
        public Int32 ItemId
        {
            get { return BusinessObject.ItemId; }
        }

        public string ItemNumber
        {
            get { return BusinessObject.ItemNumber; }
        }

        public string Name
        {
            get { return BusinessObject.Name; }
        }

        public double OnHand
        {
            get { return BusinessObject.OnHand.GetValueOrDefault(); }
        }

        public double OnOrder
        {
            get { return BusinessObject.OnOrder.GetValueOrDefault(); }
        }

        public double NetOnHand
        {
            get { return BusinessObject.NetOnHand.GetValueOrDefault(); }
        }

        public double QuantityBuilt
        {
            get { return BusinessObject.QuantityBuilt.GetValueOrDefault(); }
        }

        public double QuantityToBeBuilt
        {
            get { 
                double qtyTBB = 0;
                // A near-zero value falls into this branch. Setting 0 through the setter still
                // yields a suggestion on the next read while FirstLoaded is true.
                if (!BusinessObject.QuantityToBeBuilt.HasValue || (Math.Abs(BusinessObject.QuantityToBeBuilt.Value) < NearZero))
                {
                    // Needs RestockQuantity and MinLevelForRestockAlert to be set and NetOnHand to
                    // be below the alert level. For example, alert level 20 and NetOnHand 5 give
                    // 15, while NetOnHand of 20 or more leaves 0.
                    if (FirstLoaded && BusinessObject.RestockQuantity.HasValue && BusinessObject.MinLevelForRestockAlert.HasValue && NetOnHand < BusinessObject.MinLevelForRestockAlert.Value)
                    {
                        qtyTBB = BusinessObject.MinLevelForRestockAlert.Value - NetOnHand;                        
                    }
                }
                else
                {
                    qtyTBB = BusinessObject.QuantityToBeBuilt.Value;
                }
              
                return qtyTBB;
            }
            set
            {
                BusinessObject.QuantityToBeBuilt = value;
            }
        }
        
        public bool FirstLoaded 
        {
            get
            {
                return _firstLoad;
            }
            set
            {
                _firstLoad = value;
            }
        }


        #endregion Properties      
    }
}
