/*
 * Loads historical purchase containers through the container service with the current cache state,
 * either by id or as a reversal of an existing record. Every container handed out, including the
 * empty one, goes through InjectBussinessRules, which converts the container's purchase-event
 * rules into UI rules for UIHistoricalPurchase. Both loaders throw HuxleyUIException with
 * CannotFindContainerObject when the base class holds no container after the get, so null is never
 * returned.
 */
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;


namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class HistoricalPurchaseContext : UIContextBusinessContainer<IHistoricalPurchaseContainer, IHistoricalPurchaseContainerService>
    {
        public HistoricalPurchaseContext(IUICompanyFile companyFile) : base(companyFile) { }

        public HistoricalPurchaseContext(IUIContext context) : base(context) { }

        protected override IHistoricalPurchaseContainer GetEmptyContainer()
        {
            var container = new HistoricalPurchaseContainer();
            // Rules are injected into the blank container too, so new entries are checked like
            // loaded ones.
            InjectBussinessRules(container);
            return container;
        }

        public IHistoricalPurchaseContainer GetContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(cacheState, id), false);

            var container = GetContainerObject();

            if (container == null)
                throw new HuxleyUIException(API.Enums.UIExceptionCode.CannotFindContainerObject);

            InjectBussinessRules(container);
            return container;
        }

        /// <summary>
        /// Same flow as GetContainerObjectById, but asks the service for the reversal composite of
        /// the given id.
        /// </summary>
        public IHistoricalPurchaseContainer GetReversalContainerObject(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id), false);

            var container = GetContainerObject();

            if (container == null)
                throw new HuxleyUIException(API.Enums.UIExceptionCode.CannotFindContainerObject);

            InjectBussinessRules(container);
            return container;
        }

        /// <summary>
        /// Only UIHistoricalPurchase receives rules, all converted from PurchaseEventRules.
        /// </summary>
        private void InjectBussinessRules(IHistoricalPurchaseContainer container)
        {
            SetObjectRules(typeof(UIHistoricalPurchase), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIHistoricalPurchase), container.PurchaseEventRules));
        }
    }
}
