using VALNEVIK.Huxley.API.Const;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Containers.Interfaces;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Event;
using VALNEVIK.Huxley.UI.Model.Facades.EventResult;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;
using VALNEVIK.Huxley.UI.Model.Facades.Line;
using VALNEVIK.Huxley.UI.Model.Facades.Update;
namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Context class to process settle returns
    /// </summary>
    public class SettleReturnsAndDebitsContext :
         UIContextBusinessContainer<ISettleReturnsAndDebitsContainer, ISettleReturnsAndDebitsContainerService>,
        ISettleReturnsAndDebitsContext
    {
        /// <summary>
        ///     initialise context
        /// </summary>
        /// <param name="companyFile"></param>
        public SettleReturnsAndDebitsContext(IUICompanyFile companyFile) : base(
            companyFile
            )
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="SettleReturnsAndDebitsContext" /> class.
        /// </summary>
        /// <param name="context">Parent context</param>
        public SettleReturnsAndDebitsContext(IUIContext context) : base(context)
        {
        }

        /// <summary>
        /// Copies the container's EventValidationRule into UI rules for UIReceiveRefundEvent. It
        /// must run on each newly loaded container so the UI uses that container's rules; a null
        /// container throws here.
        /// </summary>
        public void InjectBussinessRules(ISettleReturnsAndDebitsContainer container)
        {
            SetObjectRules(typeof(UIReceiveRefundEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIReceiveRefundEvent), container.EventValidationRule));
        }

        /// <summary>
        /// Used by the base as the starting container when nothing has been loaded.
        /// </summary>
        protected override ISettleReturnsAndDebitsContainer GetEmptyContainer()
        {
            return new SettleReturnsAndDebitsContainer();
        }

        /// <summary>
        ///     Gets the container object by purchase event id.
        /// </summary>
        /// <param name="linkPurchaseId">The link purchase id.</param>
        /// <returns></returns>
        /// <exception cref="HuxleyUIException">
        /// Container cannot be null
        /// </exception>
        public ISettleReturnsAndDebitsContainer GetNewContainerObjectByPurchaseEventId(int linkPurchaseId)
        {
            // The cache state is taken before the service call and passed into the lambda.
            var _cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetNewCompositeObjectById(_cacheState, linkPurchaseId));
            //If container null, fail.
            if (GetContainerObject() != null)
            {
                // Rules are set up before the container is returned, so callers always get it with
                // its validation rules in place.
                InjectBussinessRules(GetContainerObject());
                return GetContainerObject();
            }

            throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
        }

        /// <summary>
        /// Gets the reversal container object by id.
        /// </summary>
        /// <param name="id">The event id.</param>
        /// <returns></returns>
        /// <exception cref="HuxleyUIException">
        /// Container cannot be null
        /// </exception>
        public ISettleReturnsAndDebitsContainer GetReversalContainerObjectById(int id)
        {
            var _cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(_cacheState, id));

            //If container null, fail
            if (GetContainerObject() != null)
            {
                InjectBussinessRules(GetContainerObject());
                return GetContainerObject();
            }

            throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
        }
    }
}
