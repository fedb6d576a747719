/*
 * Wraps ISaleEvent business objects as UISaleEvent facades, with all list behaviour inherited from
 * UIEntityList; the parameterless constructor starts empty.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
    public class UISaleEventList : UIEntityList<UISaleEvent, ISaleEvent>
    {
        public UISaleEventList()
        {
        }

        public UISaleEventList(IEnumerable<ISaleEvent> SaleEventList)
            : base(SaleEventList)
        {
        }
    }
}
