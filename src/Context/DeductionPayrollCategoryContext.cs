using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// A context wrapper that is responsible for handling the business operations of <see cref="IDeductionPayrollCategoryContainer"/>
    /// </summary>
    public class DeductionPayrollCategoryContext
        : UIContextBusinessContainer<IDeductionPayrollCategoryContainer, IDeductionPayrollCategoryContainerService>
    {
        /// <summary>
        /// Only the company file constructor exists, so this context cannot be built from another
        /// context.
        /// </summary>
        public DeductionPayrollCategoryContext(IUICompanyFile companyFile) : base(companyFile) { }

        /// <summary>
        /// A plain container with no injected rules; validation relies on the base context alone.
        /// </summary>
        protected override IDeductionPayrollCategoryContainer GetEmptyContainer()
        {
            return new DeductionPayrollCategoryContainer();
        }
    }
}
