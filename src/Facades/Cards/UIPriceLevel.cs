/*
 * Wraps a price level entity for the UI, such as the one UICustomerSellingDetails.PriceLevel
 * builds. Name can be changed, while Index and IsSystem are read-only passthroughs to the business
 * object.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UIPriceLevel : UIEntity<IPriceLevel>
    {
        #region Construction

        public UIPriceLevel(IPriceLevel priceLevel) : base(priceLevel)
        {
        }

        #endregion

        #region Public Properties
        public string Name
        {
            get
            {
                return this.BusinessObject.Name;
            }
            set
            {
                this.BusinessObject.Name = value;
            }
        }

        /// <summary>
        /// No setter, so the position can only be read here, as with IsSystem below.
        /// </summary>
        public int Index
        {
            get
            {
                return BusinessObject.Index;
            }
        }

        public bool IsSystem
        {
            get
            {
                return BusinessObject.IsSystem;
            }
        }
        #endregion
    }
}
