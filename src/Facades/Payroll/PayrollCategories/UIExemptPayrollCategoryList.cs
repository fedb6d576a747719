/*
 * Groups exempt payroll category rows under a parent payroll description and an ExemptDisplayMode.
 * Clone builds a new list of cloned rows, so ticking rows in the copy leaves the original rows
 * unchanged.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using VALNEVIK.Huxley.UI.Model.Facades.Base;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UIExemptPayrollCategoryList : UIObject, ICloneable<UIExemptPayrollCategoryList>
    {
        public UIExemptPayrollCategoryList() { }

        public UIExemptPayrollCategoryList(string parentPayrollDesc, IList<UIExemptPayrollCategory> exemptList, ExemptDisplayMode exemptDisplayMode)
        {
            ParentPayrollDescription = parentPayrollDesc;
            // The caller's list is stored by reference, so later changes to that list show up
            // here.
            ExemptList = exemptList;
            ExemptDisplayMode = exemptDisplayMode;
        }

        public string ParentPayrollDescription { get; set; }

        public ExemptDisplayMode ExemptDisplayMode { get; set; }

        public IList<UIExemptPayrollCategory> ExemptList { get; set; }

        public UIExemptPayrollCategoryList Clone()
        {
            // Each row is cloned, not just the list. If ExemptList is null, as the parameterless
            // constructor leaves it, Select throws ArgumentNullException.
            var clonedUIExemptPayrollCategories = ExemptList.Select(cat => cat.Clone()).ToList();
            return new UIExemptPayrollCategoryList(ParentPayrollDescription, clonedUIExemptPayrollCategories, ExemptDisplayMode);
        }
    }
}
