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
    /// The ways goods are shipped.
    /// </summary>
    public class ShippingMethodContainerService : DescriptionRecordContainerService<IShippingMethodContainer, IShippingMethod, IShippingMethodSummary>, IShippingMethodContainerService
    {
        public ShippingMethodContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.ShippingMethod;

        protected override IShippingMethodContainer NewContainer(IShippingMethod record, IList<IShippingMethodSummary> summaries)
        {
            return new ShippingMethodContainer { ShippingMethod = record, ShippingMethods = summaries };
        }

        protected override IShippingMethod RecordOf(IShippingMethodContainer container)
        {
            return container.ShippingMethod;
        }
    }
}
