/*
 * Gives apply-to-sale screens a business-container context that can be built from a company file
 * or from another UI context.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ApplyToSaleContext: UIContextBusinessContainer<IApplyToSaleContainer, IApplyToSaleContainerService>
    {
        public ApplyToSaleContext(IUICompanyFile cf)
            : base(cf)
        {
        }

        public ApplyToSaleContext(IUIContext context) : base(context)
        {
        }

        /// <summary>
        /// Supplies the blank ApplyToSaleContainer that the inherited base-class operations start
        /// from.
        /// </summary>
        protected override IApplyToSaleContainer GetEmptyContainer()
        {
            return new ApplyToSaleContainer();
        }
    }
}
