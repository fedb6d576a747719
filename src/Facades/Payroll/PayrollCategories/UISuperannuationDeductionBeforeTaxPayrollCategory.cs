/*
 * Facade for a before-tax superannuation deduction category. It narrows the wrapped object to the
 * before-tax interface and passes ContributionBasis straight through to it.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Payroll.PayrollCategories
{
    using VALNEVIK.Huxley.API.Entities.PayrollAU;
    using VALNEVIK.Huxley.API.Enums.Payroll;
    using VALNEVIK.Huxley.UI.API.Base;

    public class UISuperannuationDeductionBeforeTaxPayrollCategory : UISuperannuationDeductionPayrollCategory,
        IUIEntity<ISuperannuationDeductionBeforeTaxPayrollCategory>
    {
        public UISuperannuationDeductionBeforeTaxPayrollCategory(IPayrollCategory payrollCategory)
            : base(payrollCategory)
        {
        }

        public new ISuperannuationDeductionBeforeTaxPayrollCategory BusinessObject
        {
            // Null when the wrapped object does not implement the before-tax interface, in which
            // case ContributionBasis would throw.
            get { return base.BusinessObject as ISuperannuationDeductionBeforeTaxPayrollCategory; }
        }

        public new void InjectBusinessObject(ISuperannuationDeductionBeforeTaxPayrollCategory businessObject)
        {
            base.InjectBusinessObject(businessObject);
        }

        public SuperDeductionBeforeTaxContributionBasis ContributionBasis
        {
            get { return BusinessObject.ContributionBasis; }
            set { BusinessObject.ContributionBasis = value; }
        }

        public override SuperannuationContributionBasis SuperContributionBasis
        {
            // Always reports BeforeTax, whatever ContributionBasis holds or any value passed to
            // the setter, which only updates the base.
            get { return SuperannuationContributionBasis.BeforeTax; }

            set { base.SuperContributionBasis = value; }
        }
    }
}
