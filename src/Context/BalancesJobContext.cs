/*
 * The context loads a single balances job container by job id. It also gives the base class a
 * fresh BalancesJobContainer whenever an empty container is needed. It can be built from a company
 * file or from another UI context, and either way the base class receives that argument.
 */
using System.ServiceModel;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.Search;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// BalancesJob Context
    /// </summary>
    public class BalancesJobContext : UIContextBusinessContainer<IBalancesJobContainer, IBalancesJobContainerService>
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BalancesJobContext"/> class.
        /// </summary>
        /// <param name="companyFile">The current company file.</param>
        public BalancesJobContext(API.Base.IUICompanyFile companyFile): base(companyFile)
        {
        }
        
        /// <summary>
        /// This constructor takes an existing UI context rather than a company file and passes it
        /// straight to the base constructor.
        /// </summary>
        public BalancesJobContext(API.Base.IUIContext context)
            : base(context)
        { }

        #endregion

        #region Protected Method and Properties
        /// <summary>
        /// The base class calls this when it needs a blank container, and it gets a newly
        /// constructed BalancesJobContainer each time.
        /// </summary>
        protected override IBalancesJobContainer GetEmptyContainer()
        {
            return new BalancesJobContainer();
        }
        #endregion

        #region Public Method and Properties

        /// <summary>
        /// Unlike most of the other context getters, this service call gets no cache state, only
        /// the job id. The job is fetched through InvokeContainerGet and then read back with
        /// GetContainerObject.
        /// </summary>
        public IBalancesJobContainer GetBalancesJobContainer(int jobId)
        {
            InvokeContainerGet(() => ContainerService.GetBalancesJobContainer(jobId), false);
            return GetContainerObject();
        }

        #endregion
    }
}
