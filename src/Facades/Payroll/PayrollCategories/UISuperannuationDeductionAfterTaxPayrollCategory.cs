/*
 * Facade for an after-tax superannuation deduction category. It narrows the wrapped object to the
 * after-tax interface and derives the generic superannuation contribution basis from the
 * category's own after-tax basis. ContributionBasis and SuperContributionBasis both read through
 * the narrowed BusinessObject, so the wrapped object must implement the after-tax interface.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.API.Services.PayrollAU;
    using VALNEVIK.Huxley.UI.API.Base;

    public class UISuperannuationDeductionAfterTaxPayrollCategory : UISuperannuationDeductionPayrollCategory,
        IUIEntity<ISuperannuationDeductionAfterTaxPayrollCategory>
    {
        public UISuperannuationDeductionAfterTaxPayrollCategory(IPayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        public new ISuperannuationDeductionAfterTaxPayrollCategory BusinessObject
        {
            // The as cast gives null when the wrapped object is another category type, and the
            // properties below would then throw.
            get { return base.BusinessObject as ISuperannuationDeductionAfterTaxPayrollCategory; }
        }

        public new void InjectBusinessObject(ISuperannuationDeductionAfterTaxPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        private IIntSuperannuationDeductionAfterTaxPayrollCategoryService SuperannuationDeductionAfterTaxService
        {
            get
            {
                return
                    Context.CreateService<ISuperannuationDeductionAfterTaxPayrollCategoryService>(false) as
                        IIntSuperannuationDeductionAfterTaxPayrollCategoryService;
            }
        }

        public SuperDeductionAfterTaxContributionBasis ContributionBasis
        {
            get { return BusinessObject.ContributionBasis; }
            set { BusinessObject.ContributionBasis = value; }
        }

        public override SuperannuationContributionBasis SuperContributionBasis
        {
            get
            {
                // Only Ordinary maps to AfterTaxOrdinary; every other after-tax basis falls
                // through to AfterTaxMaximumContributionBase.
                if (BusinessObject.ContributionBasis == SuperDeductionAfterTaxContributionBasis.Ordinary)
                    return SuperannuationContributionBasis.AfterTaxOrdinary;

                return SuperannuationContributionBasis.AfterTaxMaximumContributionBase;
            }

            // Writes go to the base, but the getter above ignores that stored value and recomputes
            // it from ContributionBasis.
            set { base.SuperContributionBasis = value; }
        }
    }
}
