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
    /// Context class for the JobBalances container.
    /// <remarks>This class was generated from the context template.</remarks>
    /// </summary>
          public class JobBalancesContext : UIContextBusinessContainer<IJobBalancesContainer, IJobBalancesContainerService>
    {
        /// <summary>
        /// Constructor that initializes a new instance from type <see cref="T:JobBalancesContext" />.
        /// </summary>
        /// <param name="companyFile"></param>
        public JobBalancesContext(IUICompanyFile companyFile) : base(companyFile) { }

        /// <summary>
        /// Gets a new instance of type <see cref="T:IJobBalancesContainer" /> that does not contain any state.
        /// </summary>
        /// <returns></returns>
        protected override IJobBalancesContainer GetEmptyContainer()
        {
            // These contexts add nothing but the empty container; saving and loading come from the
            // base class.
            return new JobBalancesContainer();
        }
    }
}
