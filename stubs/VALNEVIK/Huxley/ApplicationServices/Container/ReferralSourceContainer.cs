// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.IAPI.Entities;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ReferralSourceContainer : IReferralSourceContainer
    {
        public IReferralSource ReferralSource { get; set; }
        public IList<IReferralSourceSummary> ReferralSources { get; set; } = new List<IReferralSourceSummary>();
    }
}
