/*
 * The cache-refresh context asks the cache-refresh service for a composite object built from one
 * or more object set versions, passing the call through InvokeContainerGet. Neither method reads
 * back or returns the result.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Utils.MessageSets;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Reporting;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class CacheRefreshContext : UIContextContainer<ICacheRefresh, ICacheRefreshService>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CacheRefreshContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        public CacheRefreshContext(API.Base.IUICompanyFile companyFile) :
            base(companyFile)
        {
        }

        /// <summary>
        /// The single version is wrapped in a one-element list and sent to the service directly.
        /// This overload does not call the virtual enumerable overload, so overriding that one does
        /// not change this path.
        /// </summary>
        public void ForceCacheReload(IObjectSetVersion objectSetVersion)
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObject(new List<IObjectSetVersion> { objectSetVersion }), false);
        }

        /// <summary>
        /// The versions go to the service as given, and this method is virtual so subclasses can
        /// change it.
        /// </summary>
        public virtual void ForceCacheReload(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            InvokeContainerGet(() => ContainerService.GetCompositeObject(objectSetVersions), false);
        }
        #endregion
    }
}
