/*
 * Tax payroll category facade: it narrows the business object to ITaxPayrollCategory and fills the
 * linked-employee hook from UIPayrollCategory with the employees who have a tax line for this
 * category.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    public class UITaxesPayrollCategory : UIPayrollCategory, IUIEntity<ITaxPayrollCategory>
    {
        public UITaxesPayrollCategory(IPayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        /// <summary>
        /// The as cast gives null if the object passed to the constructor, typed only as
        /// IPayrollCategory, is not an ITaxPayrollCategory.
        /// </summary>
        new public ITaxPayrollCategory BusinessObject 
        {
            get
            {
                return base.BusinessObject as ITaxPayrollCategory; 
            }
        }


        public new void InjectBusinessObject(ITaxPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// The category is identified by its Id with the Taxes type, and the service's result is
        /// copied into a list so it can be returned read-only.
        /// </summary>
        protected override ReadOnlyCollection<int> GetInitialSelectedEmployees(IIntEmployeePayrollDetailsService payrollDetailsService)
        {
            IBasicPayrollCategoryRef categoryRef = payrollDetailsService.GetNewBasicPayrollCategoryRefVO(Id, 
                                                                                                                          PayrollCategoryType.Taxes);
            var employeesWithTaxDetailLine = new List<int>(payrollDetailsService.GetEmployeesWithTaxDetailLine(categoryRef));
            return employeesWithTaxDetailLine.AsReadOnly();
        }
    }
}
