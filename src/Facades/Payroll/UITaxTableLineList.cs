/*
 * A typed list of tax table line facades built from a sequence of tax table lines, with all
 * behaviour coming from UIEntityList.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.Model.Facades.Base;


namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll
{
    public class UITaxTableLineList : UIEntityList<UITaxTableLine, ITaxTableLine> 
    {
        public UITaxTableLineList(IEnumerable<ITaxTableLine> taxTableLines) : base(taxTableLines)
        {
            
        }
    }
}
