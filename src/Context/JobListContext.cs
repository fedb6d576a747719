/*
 * Pairs the job list container with its container service through the generic UI container base.
 * It adds only the company-file constructor.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class JobListContext : UIContextContainer<IJobListContainer, IJobListContainerService>
    {
        public JobListContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }
    }
}
