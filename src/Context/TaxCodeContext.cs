/*
 * Pairs the tax code container with its service through the business container base. It supplies a
 * new TaxCodeContainer when an empty one is needed.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class TaxCodeContext : UIContextBusinessContainer<ITaxCodeContainer, ITaxCodeContainerService>
    {
        public TaxCodeContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Each call returns a separate new container.
        /// </summary>
        protected override ITaxCodeContainer GetEmptyContainer()
        {
            return new TaxCodeContainer();
        }
    }
}
