/*
 * Tax payroll line facade that maps PayrollCategoryId and JobId onto the wrapped
 * IEmployeePayrollDetailsTaxLine and uses LogicalOrder 5 in the default group. Amount and Hours
 * are not overridden, so they stay plain values on the base facade rather than on the tax line
 * object. The tax category facade is cached until the category id is set.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsTaxLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsTaxLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsTaxLine(IEmployeePayrollDetailsTaxLine detailsLine) : base(detailsLine)
        {
        }

        /// <summary>
        /// The mapped properties assume the injected object is a tax line; otherwise this cast
        /// gives null.
        /// </summary>
        public new IEmployeePayrollDetailsTaxLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsTaxLine; }
        }

        public override int LogicalOrder
        {
            get { return 5; }
        }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        [BusinessEntityPropertyMapping("TaxPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.TaxPayrollCategoryId; }
            set { BusinessObject.TaxPayrollCategoryId = value; _payrollCategory = null; }
        }

        /// <summary>
        /// Cached on first read; setting PayrollCategoryId clears the cache.
        /// </summary>
        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Looked up through the tax category service and wrapped as a
                // UITaxesPayrollCategory facade.
                if (_payrollCategory == null)
                    _payrollCategory = BuildUIObject<IIntTaxPayrollCategoryService, ITaxPayrollCategory, UITaxesPayrollCategory>(PayrollCategoryId);
                return _payrollCategory;
            }
        }

        /// <summary>
        /// Typed injection required by IUIEntity, delegating to the base.
        /// </summary>
        public void InjectBusinessObject(IEmployeePayrollDetailsTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
