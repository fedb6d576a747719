using System.Linq;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Context class for the JobReimburse container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
    public class JobReimburseContext : UIContextBusinessContainer<IJobReimburseContainer, IJobReimburseContainerService>
    {
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:JobReimburseContext" />.
        /// </summary>
        /// <param name="companyFile"></param>
        public JobReimburseContext(IUICompanyFile companyFile) : base(companyFile) { }

        /// <summary>
        /// Gets a new instance of type <see cref="T:IJobReimburseContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override IJobReimburseContainer GetEmptyContainer()
        {
            // This is what the base class uses for a new reimbursement with no loaded state.
            return new JobReimburseContainer();
        }
        /// <summary>
        /// Gets a composite object from the <see cref="IJobReimburseContainer" /> object.
        /// </summary>
        /// <returns></returns>
        public IJobReimburseContainer GetContainerObject(int jobId, int cardId)
        {
            // The cache state is taken before the lambda is built, so the call uses the state at
            // the moment this method starts.
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(cacheState, jobId, cardId));
            // This may return null when no container was loaded for the job and card pair; nothing
            // here throws for that case.
            return GetContainerObject();
        }
    }
}
