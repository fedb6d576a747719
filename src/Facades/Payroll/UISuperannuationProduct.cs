/*
 * Copies superannuation product data into settable UISuperannuationProduct objects and gathers
 * them in a list, exposed as an enumerable. Each wrapper copies the four fields from its source
 * once, so later changes to the source do not show up in the copy.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UISuperannuationProduct : ISuperannuationProduct
    {
        /// <summary>
        /// A null superProduct throws when its first member is read.
        /// </summary>
        public UISuperannuationProduct(ISuperannuationProduct superProduct)
        {
            SuperannuationProductId = superProduct.SuperannuationProductId;
            SuperannuationProductName = superProduct.SuperannuationProductName;
            SuperannuationProductAbn = superProduct.SuperannuationProductAbn;
            SuperFundIdentifier = superProduct.SuperFundIdentifier;
        }

        public string SuperFundIdentifier { get; set; }

        public string SuperannuationProductId { get; set; }

        public string SuperannuationProductName { get; set; }

        public string SuperannuationProductAbn { get; set; }
    }

    public class UISuperannuationProductList
    {
        private readonly List<UISuperannuationProduct> _superProductList;

        /// <summary>
        /// This constructor leaves the backing list unassigned, so SuperannuationProducts returns
        /// null rather than an empty sequence.
        /// </summary>
        public UISuperannuationProductList()
        {
        }

        /// <summary>
        /// Creates one wrapper per product, in input order. A null sequence throws in the foreach.
        /// </summary>
        public UISuperannuationProductList(IEnumerable<ISuperannuationProduct> superProducts)
        {
            _superProductList = new List<UISuperannuationProduct>();

            foreach (var superProduct in superProducts)
            {
                _superProductList.Add(new UISuperannuationProduct(superProduct));
            }
        }

        public IEnumerable<UISuperannuationProduct> SuperannuationProducts
        {
            // Returns the backing list itself, so a caller can cast it back to a List and change
            // it.
            get { return _superProductList; }
        }
    }
}
