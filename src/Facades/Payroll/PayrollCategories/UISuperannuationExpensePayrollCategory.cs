/*
 * Facade for a superannuation expense category. It exposes the category's contribution basis,
 * resolves the expense account id into a cached UIAccount, and maps the expense-specific basis
 * onto the generic superannuation basis. The account is built lazily on first read and replaced by
 * the setter, which also writes the id back to the wrapped object.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Entities;
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.API.Services.Entities;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Accounts;

    public class UISuperannuationExpensePayrollCategory : UISuperannuationPayrollCategory,
        IUIEntity<ISuperannuationExpensePayrollCategory>
    {
        /// <summary>
        /// Cache for ExpenseAccount; null means it has not been built yet, so the next read builds
        /// it from ExpenseAccountId.
        /// </summary>
        private UIAccount _account;

        public UISuperannuationExpensePayrollCategory(IPayrollCategory payrollCategory) : base(payrollCategory)
        {
        }

        public new ISuperannuationExpensePayrollCategory BusinessObject
        {
            get { return base.BusinessObject as ISuperannuationExpensePayrollCategory; }
        }

        public new void InjectBusinessObject(ISuperannuationExpensePayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public ExpensePayrollCategoryContributionBasis ContributionBasis
        {
            get { return BusinessObject.ContributionBasis; }
            set { BusinessObject.ContributionBasis = value; }
        }

        [BusinessEntityPropertyMapping("ExpenseAccountId")]
        public UIAccount ExpenseAccount
        {
            get
            {
                if (_account == null)
                {
                    _account = BuildUIObject<IAccountService, IAccount, UIAccount>(BusinessObject.ExpenseAccountId);
                }

                return _account;
            }
            
            set
            {
                // The cache and the id are updated together so that they stay in step. Assigning
                // null clears both, so the next read builds again from a null id.
                _account = value;

                if (value != null)
                {
                    BusinessObject.ExpenseAccountId = value.Id;
                }

                else
                {
                    BusinessObject.ExpenseAccountId = null;
                }
            }
        }

        [BusinessEntityPropertyMapping(typeof(UISuperannuationExpensePayrollCategory), "SuperContributionBasis")]
        public override SuperannuationContributionBasis SuperContributionBasis
        {
            get
            {
                // Each expense basis maps to the generic basis of the same name; for example,
                // MaximumContributionBase gives MaximumContributionBase. Any other value yields
                // None.
                if (ContributionBasis == ExpensePayrollCategoryContributionBasis.Ordinary)
                    return SuperannuationContributionBasis.Ordinary;

                if (ContributionBasis == ExpensePayrollCategoryContributionBasis.MaximumContributionBase)
                    return SuperannuationContributionBasis.MaximumContributionBase;

                if (ContributionBasis == ExpensePayrollCategoryContributionBasis.DeductibleFraction)
                    return SuperannuationContributionBasis.DeductibleFraction;

                return SuperannuationContributionBasis.None;
            }

            // The value stored in the base is not what the getter returns, because the getter
            // always derives its result from ContributionBasis.
            set { base.SuperContributionBasis = value; }
        }
    }
}
