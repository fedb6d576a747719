/*
 * Pairs the sales and purchases info container with its service through the business container
 * base. It supplies a new SalesAndPurchasesInfoContainer wherever the base needs an empty one.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.TransactionAU;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class SalesAndPurchasesInfoContext : UIContextBusinessContainer<ISalesAndPurchasesInfoContainer, ISalesAndPurchasesInfoContainerService>
    {
        public SalesAndPurchasesInfoContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        /// <summary>
        /// Returns a new instance each time, so no empty container is shared between requests.
        /// </summary>
        protected override ISalesAndPurchasesInfoContainer GetEmptyContainer()
        {
            return new SalesAndPurchasesInfoContainer();
        }            
    }
}
