/*
 * Wraps a payroll category business object for the UI. Its description, system flag and two STP
 * category values are read from and written to the wrapped object directly, with no local copies
 * kept in the wrapper.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums;
    using VALNEVIK.Huxley.UI.Model.Facades.Base;

    public abstract class UIPayrollCategoryBase : UIEntity<IPayrollCategoryBase>
    {
        public UIPayrollCategoryBase(IPayrollCategoryBase payrollCategory)
            : base(payrollCategory)
        {
        }

        public string Description
        {
            get { return BusinessObject.Description; }

            set { BusinessObject.Description = value; }
        }

        /// <summary>
        /// Read-only here: the flag can be read from the wrapped object but cannot be changed
        /// through this wrapper.
        /// </summary>
        public bool IsSystem
        {
            get { return BusinessObject.IsSystem; }
        }

        public virtual STPCategory StpCategory
        {
            get { return BusinessObject.StpCategory; }
            set { BusinessObject.StpCategory = value; }
        }

        public virtual STPCategory Stp2Category
        {
            get { return BusinessObject.Stp2Category; }
            set { BusinessObject.Stp2Category = value; }
        }
    }
}
