/*
 * Editable UI wrapper for a shipping method entity, with Description read and written straight
 * through to the IShippingMethod, plus a UI list type built from a sequence of shipping methods.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.SalesAndPurchases
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public class UIShippingMethod : UIEntity<IShippingMethod>
    {
        public UIShippingMethod(IShippingMethod shippingMethod)
            : base(shippingMethod)
        {
        }

        #region Properties
        [BusinessEntityPropertyMapping("Description")]
        public string Description
        {
            get
            {
                return BusinessObject.Description;
            }
            set
            {
                BusinessObject.Description = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// List of UIShippingMethod wrappers; the parameterless constructor gives a list with no source
    /// sequence.
    /// </summary>
    public class UIShippingMethodList : UIEntityList<UIShippingMethod, IShippingMethod>
    {
        public UIShippingMethodList() { }

        public UIShippingMethodList(IEnumerable<IShippingMethod> shippingMethodList)
            : base(shippingMethodList)
        {
        }
    }
}
