/*
 * Pairs the payment method container with its service through the business container base. It
 * supplies a new PaymentMethodContainer wherever the base needs an empty one.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class PaymentMethodContext : UIContextBusinessContainer<IPaymentMethodContainer, IPaymentMethodContainerService>
    {
        public PaymentMethodContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        /// <summary>
        /// Supplies a freshly built container, so each empty request gets its own instance.
        /// </summary>
        protected override IPaymentMethodContainer GetEmptyContainer()
        {
            return new PaymentMethodContainer();
        }
    }
}
