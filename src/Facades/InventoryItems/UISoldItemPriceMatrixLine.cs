/*
 * Defines the UI wrappers for price-matrix lines: a line facade whose identity is its price-level
 * id, a list of those facades, and a flat row. The flat row presents one list as six price columns
 * and one quantity. It finds each column's line by looking up that identity in its list, so the
 * list should hold at most one line per level, all with one quantity, as the sold-item facade
 * builds it. Reading a missing level gives zero and writing to one does nothing.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    public class UISoldItemPriceMatrixFlat : UIObject<UISoldItemPriceMatrixLineList>, IUIValidatable
    {
        private IIntItemService ItemService
        {
            get { return Context.CreateService<IItemService>() as IIntItemService; }
        }

        public UISoldItemPriceMatrixFlat(UISoldItemPriceMatrixLineList list) : base(list)
        {
        }

        /// <summary>
        /// A bound property is resolved to its line by using the mapping's key as the identity
        /// lookup; no mapping or no key gives null.
        /// </summary>
        public override object GetObjectByMapping(UIPropertyMappingSummary mapping)
        {
            if (mapping == null)
                return null;
            if (!mapping.MappedKey.HasValue)
                return null;
            return BusinessObject.GetObjectByIdentity(mapping.MappedKey);
        }

        // quantity stuff...
        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "Quantity")]
        public double Quantity
        {
            // The quantity is read from the level 1 line, or is 0 when the row has no level 1
            // line.
            get { return GetQuantityMatrixLine(1); }
            set
            {
                // The quantity is written to the line of every level so the row keeps one shared
                // quantity; levels missing from the row are skipped.
                SetQuantityMatrixLine(1, value);
                SetQuantityMatrixLine(2, value);
                SetQuantityMatrixLine(3, value);
                SetQuantityMatrixLine(4, value);
                SetQuantityMatrixLine(5, value);
                SetQuantityMatrixLine(6, value);
            }
        }

        /// <summary>
        /// Columns 1 to 6 each read and write the line whose price-level id equals their number.
        /// </summary>
        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "PriceForQuantity", 1)]
        public decimal PriceForLevel1
        {
            get { return GetPriceMatrixLine(1); }
            set { SetPriceMatrixLine(1, value); }
        }

        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "PriceForQuantity", 2)]
        public decimal PriceForLevel2
        {
            get { return GetPriceMatrixLine(2); }
            set { SetPriceMatrixLine(2, value); }
        }

        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "PriceForQuantity", 3)]
        public decimal PriceForLevel3
        {
            get { return GetPriceMatrixLine(3); }
            set { SetPriceMatrixLine(3, value); }
        }

        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "PriceForQuantity", 4)]
        public decimal PriceForLevel4
        {
            get { return GetPriceMatrixLine(4); }
            set { SetPriceMatrixLine(4, value); }
        }

        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "PriceForQuantity", 5)]
        public decimal PriceForLevel5
        {
            get { return GetPriceMatrixLine(5); }
            set { SetPriceMatrixLine(5, value); }
        }

        [BusinessEntityPropertyMapping(typeof(UISoldItemPriceMatrixLine), "PriceForQuantity", 6)]
        public decimal PriceForLevel6
        {
            get { return GetPriceMatrixLine(6); }
            set { SetPriceMatrixLine(6, value); }
        }

        private decimal GetPriceMatrixLine(int priceLevelIdx)
        {
            // The lookup matches on price-level id, because that is what GetIdentity returns for
            // each line; a missing level reads as 0.
            var pair = BusinessObject.GetObjectByIdentity(priceLevelIdx);
            if (pair == null)
                return 0.0m;

            return pair.PriceForQuantity;
        }

        private void SetPriceMatrixLine(int priceLevelIdx, decimal newPrice)
        {
            var pair = BusinessObject.GetObjectByIdentity(priceLevelIdx);
            if (pair != null)
                pair.PriceForQuantity = newPrice;
        }

        private double GetQuantityMatrixLine(int priceLevelIdx)
        {
            var pair = BusinessObject.GetObjectByIdentity(priceLevelIdx);
            if (pair == null)
                return 0;

            return pair.Quantity;
        }

        private void SetQuantityMatrixLine(int priceLevelIdx, double newQty)
        {
            // A missing level is skipped, so a row without that level's line can't gain one here.
            var pair = BusinessObject.GetObjectByIdentity(priceLevelIdx);
            if (pair != null)
                pair.Quantity = newQty;
        }
    }

    public class UISoldItemPriceMatrixLine : UIEntity<ISoldItemPriceMatrixLine>
    {
        /// <summary>
        /// Constructor...
        /// </summary>
        public UISoldItemPriceMatrixLine(ISoldItemPriceMatrixLine soldItemPriceMatrixLine) : base(soldItemPriceMatrixLine)
        {
        }

        /// <summary>
        /// The price level we are talking about.
        /// </summary>
        public int PriceLevelId
        {
            get { return BusinessObject.PriceLevelId; }
            set { BusinessObject.PriceLevelId = value; }
        }

        /// <summary>
        /// Quantity
        /// </summary>
        public double Quantity
        {
            get { return BusinessObject.Quantity; }
            set { BusinessObject.Quantity = value; }
        }

        /// <summary>
        /// Price
        /// </summary>
        public decimal PriceForQuantity
        {
            get { return BusinessObject.PriceForQuantity; }
            set { BusinessObject.PriceForQuantity = value; }
        }

        /// <summary>
        /// Get the key for mapping to the UI.
        /// </summary>
        /// <returns>Price Level Id as an int</returns>
        public override int? GetIdentity()
        {
            // Returning the level id as identity is what lets the flat row find lines by level
            // number. Two lines with the same level in one list share an identity.
            return PriceLevelId;
        }
    }

    /// <summary>
    /// This list is the type the flat row wraps, and it supplies the GetObjectByIdentity lookups
    /// that the row's columns depend on.
    /// </summary>
    public class UISoldItemPriceMatrixLineList : UIEntityList<UISoldItemPriceMatrixLine, ISoldItemPriceMatrixLine>
    {
        public UISoldItemPriceMatrixLineList()
        {
        }

        public UISoldItemPriceMatrixLineList(System.Collections.Generic.IEnumerable<ISoldItemPriceMatrixLine> soldItemPriceMatrixLine) : base(soldItemPriceMatrixLine)
        {
        }
    }
}
