// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The ways payments are made.
    /// </summary>
    public class PaymentMethodContainerService : DescriptionRecordContainerService<IPaymentMethodContainer, IPaymentMethod, IPaymentMethodSummary>, IPaymentMethodContainerService
    {
        public PaymentMethodContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.PaymentMethod;

        protected override IPaymentMethodContainer NewContainer(IPaymentMethod record, IList<IPaymentMethodSummary> summaries)
        {
            return new PaymentMethodContainer { PaymentMethod = record, PaymentMethods = summaries };
        }

        protected override IPaymentMethod RecordOf(IPaymentMethodContainer container)
        {
            return container.PaymentMethod;
        }
    }
}
