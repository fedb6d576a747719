/*
 * Wraps a sold-item business object for UI binding: simple properties pass straight through to it,
 * while the tax code, price matrix and price-level names are loaded lazily through services from
 * Context and cached in fields. The price matrix is shown two ways: as one list of all lines, and
 * as up to five flattened rows. Each row holds the lines that share one quantity, in ascending
 * order of quantity. Setting the base selling price copies the new value into the quantity-zero
 * matrix lines, and setting the tax-basis level also switches CalcSalesTaxOn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.TaxCodes;

namespace VALNEVIK.Huxley.UI.Model.Facades.InventoryItems
{
    public class UISoldItem : UIEntity<ISoldItem>
    {
        private UITaxCode _uiTaxCode;
        private UISoldItemPriceMatrixLineList _priceMatrix;
        private IEnumerable<IPriceLevel> _priceLevels;

        public UISoldItem(ISoldItem soldItem): base(soldItem)
        {
        }

        private IIntItemService ItemService
        {
            get { return Context.CreateService<IIntItemService>(); }
        }

        [BusinessEntityPropertyMapping("SellTaxCodeId")]
        public UITaxCode SellTaxCode
        {
            get
            {
                // The tax code is loaded only on the first read while an id is set, and later
                // reads return the cached facade. With no id and nothing assigned, the result is
                // null.
                if(BusinessObject.SellTaxCodeId.HasValue && _uiTaxCode == null)
                {
                    _uiTaxCode = BuildUIObject<ITaxCodeService, ITaxCode, UITaxCode>(BusinessObject.SellTaxCodeId);
                }
                return _uiTaxCode;
            }
            set
            {
                // The cached facade and the id are set together, so the getter returns this value
                // without a service lookup.
                _uiTaxCode = value;
                if (value != null)
                {
                    BusinessObject.SellTaxCodeId = value.Id;    
                }
                else
                {
                    BusinessObject.SellTaxCodeId = null;    
                }
                
            }
        }

        public decimal UIBaseSellingPrice
        {
            get
            {
                // This is a non-nullable view for binding; because BaseSellingPrice already maps a
                // missing price to 0, both properties read the same number.
                return BaseSellingPrice ?? 0;
            }
            set
            {
                BaseSellingPrice = value;
            }
        }

        public decimal? BaseSellingPrice
        {
            get
            {
                // This never returns null: a missing price reads as 0.
                return BusinessObject.BaseSellingPrice ?? 0;
            }
            set
            {
                // This is captured before the value is coerced. A null assignment is stored as 0,
                // and only then is a change notification raised, so bound controls refresh to show
                // 0.
                var invokeEvent = value == null;
                BusinessObject.BaseSellingPrice = value ?? 0;

                //automagically update the price matrix as well to be in sync
                if(BusinessObject.PriceMatrix.Count > 0)
                {
                    // Level 1 at quantity 0, when present, always follows the base price.
                    var baseLine = BusinessObject.PriceMatrix.Where(l => l.Quantity == 0 && l.PriceLevelId == 1).FirstOrDefault();
                    if (baseLine != null)
                        baseLine.PriceForQuantity = BusinessObject.BaseSellingPrice.Value;
                    // Other levels at quantity 0 take the base price only while their price is
                    // zero, so prices already entered for them are kept. Example: setting the base
                    // to 12.50 with level 1 at 10, level 2 at 0 and level 3 at 9 gives 12.50,
                    // 12.50 and 9.
                    BusinessObject.PriceMatrix.Where(l => l.Quantity == 0 && l.PriceLevelId != 1 && l.PriceForQuantity == decimal.Zero).ToList().ForEach(p => p.PriceForQuantity = BusinessObject.BaseSellingPrice.Value);
                }
                if(invokeEvent)
                    InvokeUIPropertyChanged("BaseSellingPrice");
            }
        }

        public string SellingUnitOfMeasure
        {
            get { return BusinessObject.SellingUnitOfMeasure; }
            set { BusinessObject.SellingUnitOfMeasure = value; }
        }

        public double? NumberItemsPerSellingUnit
        {
            get { return BusinessObject.NumberItemsPerSellingUnit; }
            set { BusinessObject.NumberItemsPerSellingUnit = value; }
        }
                
        public CalculateSalesTaxOn CalcSalesTaxOn
        {
            get { return BusinessObject.CalcSalesTaxOn; }
            set { BusinessObject.CalcSalesTaxOn = value; }
        }

        public bool IsInclusive
        {
            get { return BusinessObject.IsInclusive; }
            set { BusinessObject.IsInclusive = value; }
        }

        public int TaxBasisPriceLevelId
        {
            get 
            {
                // One int encodes three states: a price-level id when tax is calculated on a price
                // level, 0 for the item's selling price, and int.MinValue for none or for a
                // price-level setting without a stored id.
                if(BusinessObject.CalcSalesTaxOn == CalculateSalesTaxOn.PriceLevel)
                {
                    if(BusinessObject.TaxBasisPriceLevelId.HasValue)
                    {
                        return BusinessObject.TaxBasisPriceLevelId.Value;
                    }
                }
                else if(BusinessObject.CalcSalesTaxOn == CalculateSalesTaxOn.ItemsSelling)
                {
                    return 0;
                }
                return int.MinValue;
            }
            set
            {
                // The setter is the inverse of the getter: int.MinValue sets CalcSalesTaxOn to
                // None, 0 sets ItemsSelling, and any other value is stored as the level id with
                // PriceLevel, so 3 stores id 3.
                if(value == int.MinValue || value == 0)
                {
                    BusinessObject.TaxBasisPriceLevelId = null;
                    CalcSalesTaxOn = value == int.MinValue ? CalculateSalesTaxOn.None : CalculateSalesTaxOn.ItemsSelling;
                }
                else
                {
                    BusinessObject.TaxBasisPriceLevelId = value;
                    CalcSalesTaxOn = CalculateSalesTaxOn.PriceLevel;
                }
            }
        }

        public UISoldItemPriceMatrixLineList PriceMatrix
        {
            get
            {
                // The list is built once from the business list and then reused; while the
                // business list is null the result stays null.
                if(BusinessObject.PriceMatrix != null && _priceMatrix == null)
                {
                    _priceMatrix = BuildUIObject<ISoldItemPriceMatrixLine, UISoldItemPriceMatrixLineList>(BusinessObject.PriceMatrix);
                    _priceMatrix.OrderBy(l => l.Quantity);
                    return _priceMatrix;
                }
                return _priceMatrix;
            }
        }

        private string GetPriceLevelNameByIndex(int index)
        {
            // The level list is fetched once per facade, unless InjectPriceLevel supplied it
            // first. If the service can't be created, the name is empty and nothing is cached, so
            // a later call tries again.
            if(_priceLevels == null)
            {
                var priceLevelService =
                Context.CreateService<IPriceLevelService>();
                if (priceLevelService == null)
                    return string.Empty;
                _priceLevels = priceLevelService.GetAllItems().ToList();
            }
            // Single throws unless exactly one level has the given index.
            return _priceLevels.Where(l => l.Index == index).Single().Name;
        }

        /// <summary>
        /// Labels for levels 1 to 6 are each the level name followed by a colon.
        /// </summary>
        public string PriceLevelLabel1
        {
            get
            {
                return GetPriceLevelNameByIndex(1) + ":";
            }
        }

        public string PriceLevelLabel2
        {
            get
            {
                return GetPriceLevelNameByIndex(2) + ":";
            }
        }

        public string PriceLevelLabel3
        {
            get
            {
                return GetPriceLevelNameByIndex(3) + ":";
            }
        }

        public string PriceLevelLabel4
        {
            get
            {
                return GetPriceLevelNameByIndex(4) + ":";
            }
        }

        public string PriceLevelLabel5
        {
            get
            {
                return GetPriceLevelNameByIndex(5) + ":";
            }
        }

        public string PriceLevelLabel6
        {
            get
            {
                return GetPriceLevelNameByIndex(6) + ":";
            }
        }

        //ui bindings
        public UISoldItemPriceMatrixFlat _priceMatrix1;
        public UISoldItemPriceMatrixFlat PriceMatrix1
        {
            get 
            {
                if (_priceMatrix1 == null)
                {
                    // This row holds the lines at the smallest distinct quantity. It stays null
                    // while the matrix has no lines, and is tried again on the next read.
                    if (GetQuantityForPriceMatrix(0) != null)
                    {
                        var matrixPart = BuildUIObject<ISoldItemPriceMatrixLine, UISoldItemPriceMatrixLineList>(BusinessObject.PriceMatrix.Where(x => x.Quantity == GetQuantityForPriceMatrix(0)));
                        _priceMatrix1 = BuildUIObject<UISoldItemPriceMatrixFlat, UISoldItemPriceMatrixLine, ISoldItemPriceMatrixLine>(matrixPart);
                    }
                }
                return _priceMatrix1; 
            }
        }

        public UISoldItemPriceMatrixFlat _priceMatrix2;
        /// <summary>
        /// This works like PriceMatrix1 for the second smallest distinct quantity; PriceMatrix3 to
        /// PriceMatrix5 cover the third to fifth.
        /// </summary>
        public UISoldItemPriceMatrixFlat PriceMatrix2
        {
            get
            {
                if (_priceMatrix2 == null)
                {
                    if (GetQuantityForPriceMatrix(1) != null)
                    {
                        var matrixPart = BuildUIObject<ISoldItemPriceMatrixLine, UISoldItemPriceMatrixLineList>(BusinessObject.PriceMatrix.Where(x => x.Quantity == GetQuantityForPriceMatrix(1)));
                        _priceMatrix2 = BuildUIObject<UISoldItemPriceMatrixFlat, UISoldItemPriceMatrixLine, ISoldItemPriceMatrixLine>(matrixPart);
                    }
                }
                return _priceMatrix2;
            }
        }

        public UISoldItemPriceMatrixFlat _priceMatrix3;
        public UISoldItemPriceMatrixFlat PriceMatrix3
        {
            get
            {
                if (_priceMatrix3 == null)
                {
                    if (GetQuantityForPriceMatrix(2) != null)
                    {
                        var matrixPart = BuildUIObject<ISoldItemPriceMatrixLine, UISoldItemPriceMatrixLineList>(BusinessObject.PriceMatrix.Where(x => x.Quantity == GetQuantityForPriceMatrix(2)));
                        _priceMatrix3 = BuildUIObject<UISoldItemPriceMatrixFlat, UISoldItemPriceMatrixLine, ISoldItemPriceMatrixLine>(matrixPart);
                    }
                }
                return _priceMatrix3;
            }
        }

        public UISoldItemPriceMatrixFlat _priceMatrix4;
        public UISoldItemPriceMatrixFlat PriceMatrix4
        {
            get
            {
                if (_priceMatrix4 == null)
                {
                    if (GetQuantityForPriceMatrix(3) != null)
                    {
                        var matrixPart = BuildUIObject<ISoldItemPriceMatrixLine, UISoldItemPriceMatrixLineList>(BusinessObject.PriceMatrix.Where(x => x.Quantity == GetQuantityForPriceMatrix(3)));
                        _priceMatrix4 = BuildUIObject<UISoldItemPriceMatrixFlat, UISoldItemPriceMatrixLine, ISoldItemPriceMatrixLine>(matrixPart);
                    }
                }
                return _priceMatrix4;
            }
        }

        private UISoldItemPriceMatrixFlat _priceMatrix5;
        
        public UISoldItemPriceMatrixFlat PriceMatrix5
        {
            get
            {
                if (_priceMatrix5 == null)
                {
                    if (GetQuantityForPriceMatrix(4) != null)
                    {
                        var matrixPart = BuildUIObject<ISoldItemPriceMatrixLine, UISoldItemPriceMatrixLineList>(BusinessObject.PriceMatrix.Where(x => x.Quantity == GetQuantityForPriceMatrix(4)));
                        _priceMatrix5 = BuildUIObject<UISoldItemPriceMatrixFlat, UISoldItemPriceMatrixLine, ISoldItemPriceMatrixLine>(matrixPart);
                    }
                }
                return _priceMatrix5;
            }
        }

        // qtySet runs from 0 to n
        private double? GetQuantityForPriceMatrix(int qtySet)
        {
            // The result is the distinct quantity at position qtySet in ascending order, or null
            // when the matrix is empty or has too few distinct quantities. Example: lines at
            // quantities 0, 0, 10, 10 and 50 form groups 0, 10 and 50, so qtySet 1 returns 10 and
            // qtySet 3 returns null.
            double? qty = null;
            if (PriceMatrix.Count > 0)
            {
                var qtySetGroups = PriceMatrix.GroupBy(l => l.Quantity);
                if (qtySet < qtySetGroups.Count())
                {
                    qty = qtySetGroups.OrderBy(l => l.Key).ElementAt(qtySet).Key;
                }
            }
            return qty;
        }

        public void AddNewPriceMatrixLine(int priceLevelId, double quantity, decimal priceForQty)
        {
            // The new line is added to the business matrix first, then given its level, quantity
            // and price.
            var line = Context.CreateService<IItemServiceLocal>().GetNewSoldItemPriceMatrixLineForSoldItem();
            BusinessObject.PriceMatrix.Add(line);
            line.PriceLevelId = priceLevelId;
            line.Quantity = quantity;
            line.PriceForQuantity = priceForQty;
        }

        public void DeleteMatrixLine(UISoldItemPriceMatrixLineList toDeleteList)
        {
            foreach (var lineToDelete in toDeleteList)
            {
                // Each entry's underlying business line is removed from this item's matrix; the
                // list passed in is not changed.
                BusinessObject.PriceMatrix.Remove(lineToDelete.BusinessObject);
            }
        }

        public void InjectPriceLevel(IEnumerable<IPriceLevel> levels)
        {
            // This replaces the cached level list, so GetPriceLevelNameByIndex reads names from it
            // instead of creating IPriceLevelService.
            _priceLevels = levels;
        }
    }
}
