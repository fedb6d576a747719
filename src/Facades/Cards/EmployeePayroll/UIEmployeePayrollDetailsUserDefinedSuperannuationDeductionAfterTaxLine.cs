/*
 * Wraps a user-defined after-tax superannuation deduction line for the UI, passing JobId and the
 * category id through to the business object. Amount is shown with its sign flipped, so the UI
 * value and the stored value differ only in sign. PayrollCategory is built on first read from the
 * current category id and cached, and setting PayrollCategoryId empties the cache.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine>
    {
        /// <summary>
        /// Cache for PayrollCategory; null means not built yet or emptied by a new category id, and
        /// a build that yields null is retried on the next read.
        /// </summary>
        private UIPayrollCategory payrollCategory;

        public UIEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine(IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine employeePayrollDetailsLine)
            : base(employeePayrollDetailsLine)
        {
        }

        public void InjectBusinessObject(IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        /// <summary>
        /// Casts with as, so a wrapped object of another type gives null here and the members below
        /// then throw NullReferenceException.
        /// </summary>
        public new IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine BusinessObject
        {
            get { return base.BusinessObject as IEmployeePayrollDetailsUserDefinedSuperannuationDeductionAfterTaxLine; }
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
            // Emptying payrollCategory makes the next PayrollCategory read rebuild from the new
            // id.
            set { BusinessObject.SuperannuationDeductionAfterTaxPayrollCategoryId = value; payrollCategory = null; }
        }

        public override decimal Amount
        {
            // Negated in both directions so a round trip returns the same value: a stored -120.50
            // reads as 120.50, setting 120.50 stores -120.50, and 0 stays 0.
            get { return -BusinessObject.Amount; }
            set { BusinessObject.Amount = -value; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Loaded once; setting PayrollCategoryId clears it, so the new category is loaded.
                if (payrollCategory == null)
                {
                    // Uses the after-tax category service and entity types, the same ones the
                    // non-user-defined after-tax line uses.
                    payrollCategory = BuildUIObject<Huxley.API.Services.PayrollAU.IIntSuperannuationDeductionAfterTaxPayrollCategoryService, Huxley.API.Entities.PayrollAU.ISuperannuationDeductionAfterTaxPayrollCategory, UISuperannuationDeductionAfterTaxPayrollCategory>(PayrollCategoryId);
                }

                return payrollCategory;
            }
        }
    }
}
