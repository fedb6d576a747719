/*
 * Adapts a before-tax superannuation deduction line for the payroll details UI, passing JobId and
 * SuperannuationDeductionBeforeTaxPayrollCategoryId through to the wrapped business object. It
 * derives from UIEmployeePayrollDetailsSuperannuationLineBase rather than the plain line base used
 * by the deduction, entitlement, expense and hourly lines. The
 * UISuperannuationDeductionBeforeTaxPayrollCategory is built from the id when first read and
 * rebuilt after any id assignment.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Services.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine : UIEmployeePayrollDetailsSuperannuationLineBase, IUIEntity<IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine>
    {
        private UIPayrollCategory _payrollCategory;

        public UIEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine(IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine employeePayrollDetailsLine) : base(employeePayrollDetailsLine) { }

        public new void InjectBusinessObject(IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Returns null rather than throwing if the injected object is not a before-tax
        /// superannuation deduction line.
        /// </summary>
        public new IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsSuperannuationDeductionBeforeTaxLine; }
        }

        /// <summary>
        /// Position 4 sorts these lines after ordinary deductions at 3 and before entitlements at
        /// 5.
        /// </summary>
        public override int LogicalOrder
        {
            get { return 4; }
        }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        /// <summary>
        /// Assignment does not compare with the current id, so even an unchanged id forces a
        /// rebuild on the next PayrollCategory read.
        /// </summary>
        [BusinessEntityPropertyMapping("SuperannuationDeductionBeforeTaxPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId; }
            set { BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId = value; _payrollCategory = null; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Built once and cached; setting PayrollCategoryId clears the cache.
                if (_payrollCategory == null)
                {
                    _payrollCategory = BuildUIObject<IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, ISuperannuationDeductionBeforeTaxPayrollCategory, UISuperannuationDeductionBeforeTaxPayrollCategory>(PayrollCategoryId);
                }
                return _payrollCategory;
            }
        }
    }
}
