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
    /// Where customers heard of the business.
    /// </summary>
    public class ReferralSourceContainerService : DescriptionRecordContainerService<IReferralSourceContainer, IReferralSource, IReferralSourceSummary>, IReferralSourceContainerService
    {
        public ReferralSourceContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        protected override SetType Set => SetType.ReferralSource;

        protected override IReferralSourceContainer NewContainer(IReferralSource record, IList<IReferralSourceSummary> summaries)
        {
            return new ReferralSourceContainer { ReferralSource = record, ReferralSources = summaries };
        }

        protected override IReferralSource RecordOf(IReferralSourceContainer container)
        {
            return container.ReferralSource;
        }
    }
}
