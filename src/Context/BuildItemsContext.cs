/*
 * The build-items context loads one build-items container by id, as a blank new container, as a
 * reversal of an existing id, or from a list of auto-build summaries. Every loader takes the cache
 * state first, fetches through InvokeContainerGet and reads the container back. If the container
 * is present, it injects the container's validation rules for UIBuildItem and returns it; if it is
 * null, it throws HuxleyUIException with NoRecordsFound. GetItemRequiredInfo calls the service
 * directly and does not touch the held container.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;
using VALNEVIK.Huxley.Utilities.Search;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Facades.InventoryItems.Events;
using VALNEVIK.Huxley.UI.Model.Adapters.Reports;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.API;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class BuildItemsContext : UIContextBusinessContainer<IBuildItemsContainer, IBuildItemsContainerService>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildItemsContext"/> class.
        /// </summary>
        /// <param name="companyFile">The companyFile.</param>
        public BuildItemsContext(API.Base.IUICompanyFile companyFile)
            : base(companyFile)
        { }

        public BuildItemsContext(API.Base.IUIContext context)
            : base(context)
        { }

        #endregion

        #region Protected Method and Properties

        protected override IBuildItemsContainer GetEmptyContainer()
        {
            return new BuildItemsContainer();
        }

        #endregion

        /// <summary>
        /// The container's BuildItemsValidationRule is converted into UI rules registered for
        /// UIBuildItem. Every loader runs this before returning, so the rules always match the last
        /// container fetched.
        /// </summary>
        private void InjectBussinessRules(IBuildItemsContainer container)
        {
            SetObjectRules(typeof(UIBuildItem), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIBuildItem), container.BuildItemsValidationRule));
        }

        #region Public Method and Properties

        /// <summary>
        /// The cache state is read into a local before the lambda, so the service gets the state as
        /// it was when this method started.
        /// </summary>
        public IBuildItemsContainer GetBuildItemsContainerObjectById(int id)
        {
            var version = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(version, id), false);
            IBuildItemsContainer container = GetContainerObject();
            // A null container means nothing was found for the id. It raises NoRecordsFound
            // instead of returning null.
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }
            throw new HuxleyUIException(UIExceptionCode.NoRecordsFound);
        }

        /// <summary>
        /// This follows the same fetch, null check and rule injection as the by-id loader, but asks
        /// the service for a new container.
        /// </summary>
        public IBuildItemsContainer GetNewBuildItemContainerObject()
        {
            var version = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(version), false);
            IBuildItemsContainer container = GetContainerObject();
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }
            throw new HuxleyUIException(UIExceptionCode.NoRecordsFound);
        }

        /// <summary>
        /// The id names the record to be reversed. The service builds the reversal container, and
        /// the usual null check and rule injection follow.
        /// </summary>
        public IBuildItemsContainer GetReversalContainerObjectById(int id)
        {
            var version = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(version, id), false);
            IBuildItemsContainer container = GetContainerObject();
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }
            throw new HuxleyUIException(UIExceptionCode.NoRecordsFound);
        }

        /// <summary>
        /// The auto-build summary list goes to the service unchanged. A null result raises
        /// NoRecordsFound just as the other loaders do.
        /// </summary>
        public IBuildItemsContainer GetAutoBuildItemNewContainerObject(IList<IAutoBuildItemSummary> autoBuildItemList)
        {
            var version = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetAutoBuildItemCompositeObject(version, autoBuildItemList), false);
            IBuildItemsContainer container = GetContainerObject();
            if (container != null)
            {
                InjectBussinessRules(container);
                return container;
            }
            throw new HuxleyUIException(UIExceptionCode.NoRecordsFound);
        }

        /// <summary>
        /// This is a direct service call. The returned line container is not stored on the context
        /// and gets no rules injected.
        /// </summary>
        public IBuildItemLineContainer GetItemRequiredInfo(int itemId)
        {
            return ContainerService.GetItemRequiredInfo(itemId);
        }
        #endregion
    }
}
