/*
 * Wraps a sequence of IStatePayrollTax entities as a UIObjectList of UIStatePayrollTax items,
 * adding nothing beyond the base class.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UIStatePayrollTaxList : UIObjectList<UIStatePayrollTax, IStatePayrollTax>
    {
        public UIStatePayrollTaxList(IEnumerable<IStatePayrollTax> statePayrollList)
            : base(statePayrollList)
        {
        }
    }
}
