// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Loads and saves receive money entries; a save hands back the saved entry's id and event id.
    /// </summary>
    public interface IReceiveMoneyContainerService : IObjectContainerBusinessService<IReceiveMoneyContainer>
    {
        void ProcessContainer(IReceiveMoneyContainer container, out int? updatedId, out string savedEventId);

        bool ProcessContainer(IReceiveMoneyContainer container, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId);

        /// <summary>
        /// Saves and hands back the composite for the next blank entry.
        /// </summary>
        ICompositeObject<IReceiveMoneyContainer> ProcessContainerWithReset(IReceiveMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out int? updatedId, out string savedEventId);

        /// <summary>
        /// Null when validation stopped the save.
        /// </summary>
        ICompositeObject<IReceiveMoneyContainer> ProcessContainerWithReset(IReceiveMoneyContainer container, IEnumerable<IObjectSetVersion> objectSetVersions, out IEnumerable<IValidationResult> validationResults, out int? updatedId, out string savedEventId);

        ICompositeObject<IReceiveMoneyContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);

        ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectFromByActionId(IEnumerable<IObjectSetVersion> objectSetVersions, int actionId);

        /// <summary>
        /// A new entry into the given account.
        /// </summary>
        ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId);

        ICompositeObject<IReceiveMoneyContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, IReceiveMoneyResetParameters resetParameters);
    }
}
