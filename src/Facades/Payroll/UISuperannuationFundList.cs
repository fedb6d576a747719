/*
 * Holds superannuation funds as UISuperannuationFund items through the UIEntityList base. One
 * constructor starts with no funds, and the other hands existing ISuperannuationFund entities to
 * the base.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.ARLive;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UISuperannuationFundList : UIEntityList<UISuperannuationFund, ISuperannuationFund>
    {
        public UISuperannuationFundList()
        {
        }

        public UISuperannuationFundList(IEnumerable<ISuperannuationFund> superannuationFundList)
            : base(superannuationFundList)
        {
        }
    }
}
