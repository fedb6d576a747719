// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class JobReimburseContainer : IJobReimburseContainer
    {
        public IEnumerable<IJobReimburseSummary> JobReimburseSummaries { get; set; }

        public IEnumerable<ICustomerReimburseSummary> CustomerReimburseSummaries { get; set; }
    }
}
