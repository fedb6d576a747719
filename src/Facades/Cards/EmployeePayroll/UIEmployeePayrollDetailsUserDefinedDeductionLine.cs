/*
 * User-defined deduction payroll line facade mapping category id, job and amount onto the wrapped
 * deduction line, with LogicalOrder 3 in the default group. Its Amount negates in both directions,
 * so the shown value and the stored value always have opposite signs. Hours is not overridden and
 * stays on the base facade. The deduction category facade is cached until the category id changes.
 */
using IPayrollCategoryService = VALNEVIK.Huxley.API.Services.PayrollAU.IPayrollCategoryService;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsUserDefinedDeductionLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsUserDefinedDeductionLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsUserDefinedDeductionLine(IEmployeePayrollDetailsUserDefinedDeductionLine employeePayrollDetailsDeductionLine) : base(employeePayrollDetailsDeductionLine)
        {
        }

        /// <summary>
        /// The mapped properties assume the injected object is a deduction line; otherwise this
        /// cast gives null.
        /// </summary>
        public new IEmployeePayrollDetailsUserDefinedDeductionLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsUserDefinedDeductionLine; }
        }

        public override int LogicalOrder
        {
            get { return 3; }
        }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        [BusinessEntityPropertyMapping("DeductionPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.DeductionPayrollCategoryId; }
            set { BusinessObject.DeductionPayrollCategoryId = value; _payrollCategory = null; }
        }

        /// <summary>
        /// Cached on first read; setting PayrollCategoryId clears the cache.
        /// </summary>
        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Looked up through the deduction category service and wrapped as a
                // UIDeductionPayrollCategory facade.
                if (_payrollCategory == null)
                    _payrollCategory = BuildUIObject<IIntDeductionPayrollCategoryService, IDeductionPayrollCategory, UIDeductionPayrollCategory>(PayrollCategoryId);
                return _payrollCategory;
            }
        }

        public override decimal Amount
        {
            // Negating both ways makes a round trip lossless: a stored 25 shows as -25, and
            // entering -25 stores 25.
            get { return -BusinessObject.Amount; }
            set { BusinessObject.Amount = -value; }
        }

        /// <summary>
        /// Typed injection required by IUIEntity, delegating to the base.
        /// </summary>
        public void InjectBusinessObject(IEmployeePayrollDetailsUserDefinedDeductionLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }
    }
}
