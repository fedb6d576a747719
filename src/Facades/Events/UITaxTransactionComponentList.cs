/*
 * Holds UITaxTransactionComponent facades for ITaxTransactionComponent business objects, relying
 * entirely on UIEntityList; UITaxTransaction builds one from its transaction's components.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.Utilities;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UITaxTransactionComponentList : UIEntityList<UITaxTransactionComponent, ITaxTransactionComponent>
    {
        #region - Constructor -

        public UITaxTransactionComponentList() : base() { }

        public UITaxTransactionComponentList(IEnumerable<ITaxTransactionComponent> list) : base(list) { }

        #endregion
    }
}
