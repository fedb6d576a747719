/*
 * Extends the IReceiveMoneyContainer business context with a read-only updated id and saved event
 * id, a settable reset flag, and loaders for a reversal, an action id, or a new container.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.ResetParameters.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IReceiveMoneyContext: IUIContainerBusinessContext<IReceiveMoneyContainer>
    {
        int? UpdatedId { get; }
        string SavedEventId { get; }

        bool SaveWithReset { get; set; }
        
        IReceiveMoneyContainer GetReversalContainerObject(int id);

        IReceiveMoneyContainer GetContainerObjectByActionId(int id);

        IReceiveMoneyContainer GetNewContainerObject(int? accountId);

        /// <summary>
        /// This overloads the account-id version. A call passing a bare null is ambiguous between
        /// int? and this interface, so callers must cast it.
        /// </summary>
        IReceiveMoneyContainer GetNewContainerObject(IReceiveMoneyResetParameters resetParameters);
    }
}
