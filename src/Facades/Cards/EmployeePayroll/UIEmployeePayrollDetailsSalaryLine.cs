/*
 * Salary and wages payroll line facade that maps PayrollCategoryId, Amount and JobId onto the
 * wrapped IEmployeePayrollDetailsLine, so edits go straight to the business object. It keeps the
 * base default group and uses LogicalOrder 1. Hours is not overridden and stays a plain value on
 * the base facade. Its payroll category facade is cached and rebuilt after the category id
 * changes.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsSalaryLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsSalaryLine(IEmployeePayrollDetailsLine detailsLine) : base(detailsLine)
        {
        }

        /// <summary>
        /// Typed injection required by IUIEntity, passing the line on to the base injection.
        /// </summary>
        public void InjectBusinessObject(IEmployeePayrollDetailsLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Hides the base property with the typed line; the as cast gives null if a different kind
        /// of object was injected, and the mapped properties depend on it.
        /// </summary>
        public new IEmployeePayrollDetailsLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsLine; }
        }

        public override int LogicalOrder
        {
            get { return 1; }
        }

        [BusinessEntityPropertyMapping("SalaryWagesPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.SalaryWagesPayrollCategoryId; }
            set { BusinessObject.SalaryWagesPayrollCategoryId = value; _payrollCategory = null; }
        }

        public override decimal Amount
        {
            get { return BusinessObject.Amount; }
            set { BusinessObject.Amount = value; }
        }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        /// <summary>
        /// Built once and cached; setting PayrollCategoryId clears the cache, so it is rebuilt.
        /// </summary>
        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Looked up through the wages category service and wrapped as a
                // UIHourlyWagesPayrollCategory facade.
                if (_payrollCategory == null)
                    _payrollCategory = BuildUIObject<IIntWagesPayrollCategoryService, IWagesPayrollCategory, UIHourlyWagesPayrollCategory>(PayrollCategoryId);
                return _payrollCategory;
            }
        }
    }
}
