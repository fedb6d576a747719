/*
 * Extends the transfer money event container context with settable ids for the saved event and
 * with fetches by action id or for a reversal.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ITransferMoneyEventContext : IUIContainerBusinessContext<ITransferMoneyEventContainer>
    {
        string SavedTransferMoneyEventId { get; set; }
        int? SavedTransferMoneyId { get; set; }

        ITransferMoneyEventContainer GetContainerObjectByActionId(int id);
        ITransferMoneyEventContainer GetReversalContainerObject(int id);
    }
}
