/*
 * Typed list of UISupplier wrappers over ISupplier entities, created empty or from a sequence of
 * suppliers, with both constructors handing off to UIEntityList.
 */
using System.Collections.Generic;

using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards
{
    public class UISupplierList : UIEntityList<UISupplier, ISupplier>
    {
        public UISupplierList()
        {
        }

        public UISupplierList(IEnumerable<ISupplier> supplierList)
            : base(supplierList)
        {
        }
    }
}
