/*
 * Loads inventory adjustment containers for three cases: new adjustments built from inventory
 * count items, reversals, and existing adjustments by id. Each loader follows the same sequence.
 * It reads the cache state, passes the service call to InvokeContainerGet, reads the container
 * back, and then registers UI validation rules taken from that container. Rules can only be
 * registered after the fetch, because they come from the loaded container. So any new loader must
 * keep this order.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Events;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class AdjustInventoryContext : UIContextBusinessContainer<IAdjustInventoryContainer, IAdjustInventoryContainerService>
    {
        public AdjustInventoryContext(IUICompanyFile companyFile)
            : base(companyFile)
        {
        }

        protected override IAdjustInventoryContainer GetEmptyContainer()
        {
            return new AdjustInventoryContainer();
        }
        
        /// <summary>
        /// The new adjustment is seeded from the given inventory count item ids. Those ids go
        /// unchanged to the service along with the cache state captured just before the call.
        /// </summary>
        public IAdjustInventoryContainer GetCompositeObjectNewContainer(IEnumerable<int> inventoryCountItemIds)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectNewContainer(cacheState, inventoryCountItemIds));
            var container = GetContainerObject();
            InjectBussinessRules(container);
            return container;
        }

        /// <summary>
        /// The id identifies the adjustment to be reversed. The service builds the reversal
        /// container from it.
        /// </summary>
        public IAdjustInventoryContainer GetReversalContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id));
            var container = GetContainerObject();
            InjectBussinessRules(container);
            return container;
        }

        public IAdjustInventoryContainer GetAdjustInventoryContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetCompositeObjectById(cacheState, id));
            var container = GetContainerObject();
            InjectBussinessRules(container);
            return container;
        }


        /// <summary>
        /// Converts two rule sets: the header rules go to UIInventoryAdjustmentEvent and the line
        /// rules to UIInventoryAdjustmentEventLine. The container is read without a null check, so
        /// the loaders above call this on whatever GetContainerObject returned.
        /// </summary>
        private void InjectBussinessRules(IAdjustInventoryContainer container)
        {
            SetObjectRules(typeof(UIInventoryAdjustmentEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIInventoryAdjustmentEvent),
                container.InventoryAdjustmentValidationRules));
            
            SetObjectRules(typeof(UIInventoryAdjustmentEventLine), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIInventoryAdjustmentEventLine),
                container.InventoryAdjustmentLineValidationRules));
        }
    }
}
