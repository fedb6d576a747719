/*
 * Specializes UIEntityList for UISaleOrder over ISaleOrder entities, adding only an empty
 * constructor and one that hands an ISaleOrder sequence to the base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Entities;


namespace VALNEVIK.Huxley.UI.Model.Facades.Events
{
   public class UISaleOrderList : UIEntityList<UISaleOrder, ISaleOrder>
   {
      public UISaleOrderList()
      { }
      public UISaleOrderList(IEnumerable<ISaleOrder> SaleOrderList) : base(SaleOrderList)
      { }
   }
}
