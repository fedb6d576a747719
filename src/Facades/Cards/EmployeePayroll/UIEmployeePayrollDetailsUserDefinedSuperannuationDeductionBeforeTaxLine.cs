/*
 * Wraps a user-defined before-tax superannuation deduction line for the UI, passing JobId and the
 * before-tax category id through to the business object. Amount is shown with its sign flipped
 * relative to the stored value. PayrollCategory is resolved through the before-tax category
 * service on first read and cached, and setting PayrollCategoryId empties that cache so the next
 * read reloads.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Attributes;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories;

namespace VALNEVIK.Huxley.UI.Model.Facades.Cards.EmployeePayroll
{
    public class UIEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine : UIEmployeePayrollDetailsLineBase, IUIEntity<IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine>
    {
        /// <summary>
        /// Cache for PayrollCategory; null means not loaded yet or invalidated by a new category
        /// id.
        /// </summary>
        private UIPayrollCategory payrollCategory;

        public UIEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine(IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine employeePayrollDetailsLine)
            : base(employeePayrollDetailsLine)
        {
        }

        public void InjectBusinessObject(IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public new IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine BusinessObject
        {
            // Casts with as, so a wrapped object of another type gives null and the members below
            // then throw NullReferenceException.
            get { return base.BusinessObject as IEmployeePayrollDetailsUserDefinedSuperannuationDeductionBeforeTaxLine; }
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
        [BusinessEntityPropertyMapping("SuperannuationDeductionBeforeTaxPayrollCategoryId")]
        public override int PayrollCategoryId
        {
            get { return BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId; }
            // The business property written here is the before-tax category id, matching the
            // mapping attribute above; the cache is emptied so PayrollCategory follows the new id.
            set { BusinessObject.SuperannuationDeductionBeforeTaxPayrollCategoryId = value; payrollCategory = null; }
        }

        public override decimal Amount
        {
            // The sign is flipped both ways: a stored -80 reads as 80, and setting 80 stores -80,
            // so the UI works with the opposite sign from the business object.
            get { return -BusinessObject.Amount; }
            set { BusinessObject.Amount = -value; }
        }

        public override UIPayrollCategory PayrollCategory
        {
            get
            {
                // Resolved through the before-tax category service and cached. This cache is
                // cleared when PayrollCategoryId is set.
                if (payrollCategory == null)
                {
                    payrollCategory = BuildUIObject<Huxley.API.Services.PayrollAU.IIntSuperannuationDeductionBeforeTaxPayrollCategoryService, Huxley.API.Entities.PayrollAU.ISuperannuationDeductionBeforeTaxPayrollCategory, UISuperannuationDeductionBeforeTaxPayrollCategory>(PayrollCategoryId);
                }

                return payrollCategory;
            }
        }
    }
}
