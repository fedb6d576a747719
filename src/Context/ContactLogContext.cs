/*
 * The contact-log context supplies a blank ContactLogContainer to the base business container. It
 * can also load a new contact-log container for a given card. The new container is fetched through
 * InvokeContainerGet with the cache state and the card id, then read back with GetContainerObject.
 */
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.ApplicationServices.Security.Domains;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.RF.ContactLogging;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.Utilities.Search;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Controls;
using VALNEVIK.Huxley.UI.Framework.ExtentConverter;
using VALNEVIK.Huxley.UI.Framework.PreferenceState;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.DataSets;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// Only a company-file constructor is provided, and it is passed to the base unchanged.
    /// </summary>
    public class ContactLogContext : UIContextBusinessContainer<IContactLogContainer, IContactLogContainerService>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactLogContext"/> class.
        /// </summary>
        /// <param name="cf">The CF.</param>
        public ContactLogContext(API.Base.IUICompanyFile cf) : base(cf)
        {
        }

        #endregion

        #region Protected Method and Properties

        /// <summary>
        /// Gets the empty container.
        /// </summary>
        /// <returns></returns>
        protected override IContactLogContainer GetEmptyContainer()
        {
            return new ContactLogContainer();
        }

        /// <summary>
        /// Gets the new container object.
        /// </summary>
        /// <returns></returns>
        public IContactLogContainer GetNewContainerObject(int cardId)
        {
            // GetCacheState is called inside the lambda, so the state is read when
            // InvokeContainerGet runs it. The cardId is passed to the service unchanged.
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(GetCacheState(), cardId), false);

            // Unlike the card and build-items loaders, there is no null check here, so an empty
            // result comes back as whatever GetContainerObject returns.
            return GetContainerObject();
        }
        #endregion
    }
}
