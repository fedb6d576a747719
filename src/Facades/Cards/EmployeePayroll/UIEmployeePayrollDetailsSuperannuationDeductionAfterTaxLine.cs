/*
 * Wraps an after-tax superannuation deduction line of an employee's payroll details for the UI.
 * JobId and the category id pass straight through to the wrapped business object. The category id
 * and the PayrollCategory object are kept in step. PayrollCategory is built on first read from the
 * current id and held in a field, and setting PayrollCategoryId empties that field so the next
 * read rebuilds it.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine : UIEmployeePayrollDetailsSuperannuationLineBase, IUIEntity<IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine>
    {
        /// <summary>
        /// Cache for PayrollCategory; null means it has not been built yet or was emptied by a new
        /// PayrollCategoryId.
        /// </summary>
        private UIPayrollCategory payrollCategory;

        public UIEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine(IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine employeePayrollDetailsLine)
            : base(employeePayrollDetailsLine)
        {
        }

        public void InjectBusinessObject(IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Casts with as, so if the wrapped object is not this line type the result is null, and
        /// JobId and PayrollCategoryId then throw NullReferenceException.
        /// </summary>
        public new IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsSuperannuationDeductionAfterTaxLine; }
        }

        public override int LogicalOrder
        {
            get { return 4; }
        }

        public override int? JobId
        {
            get { return BusinessObject.JobId; }
            set { BusinessObject.JobId = value; }
        }

        // The payroll category Id
        [BusinessEntityPropertyMapping("SuperannuationDeductionAfterTaxPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId; }
            // Emptying the cache here keeps PayrollCategory matching the id: changing the id from
            // 3 to 7 makes the next PayrollCategory read build category 7 instead of returning the
            // cached 3.
            set { BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId = value; payrollCategory = null; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Loaded once by PayrollCategoryId; setting PayrollCategoryId clears this cache.
                if (payrollCategory == null)
                {
                    // Built through the after-tax category service type from PayrollCategoryId; if
                    // the result is null the cache stays empty, so the next read tries again.
                    payrollCategory = BuildUIObject<Huxley.API.Services.PayrollAU.IIntSuperannuationDeductionAfterTaxPayrollCategoryService, Huxley.API.Entities.PayrollAU.ISuperannuationDeductionAfterTaxPayrollCategory, UISuperannuationDeductionAfterTaxPayrollCategory>(PayrollCategoryId);
                }

                return payrollCategory;
            }
        }
    }
}
