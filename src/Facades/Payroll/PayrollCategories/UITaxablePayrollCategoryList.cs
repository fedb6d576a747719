/*
 * Wraps a list of taxable payroll category rows. The list is stored by reference, and the
 * parameterless constructor leaves it null until it is set.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UITaxablePayrollCategoryList : UIObject
    {
        public UITaxablePayrollCategoryList() { }

        public UITaxablePayrollCategoryList(IList<UITaxablePayrollCategory> taxablePayrollCategories)
        {
            TaxablePayrollCategories = taxablePayrollCategories;
        }

        public IList<UITaxablePayrollCategory> TaxablePayrollCategories { get; set; }
    }
}
