/*
 * Extends the ISettleReturnsAndDebitsContainer business context with a reversal loader by id, a
 * new-container loader keyed by a linked purchase event id, and a rule-injection step for a given
 * container.
 */
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface ISettleReturnsAndDebitsContext : IUIContainerBusinessContext<ISettleReturnsAndDebitsContainer>
    {
        ISettleReturnsAndDebitsContainer GetReversalContainerObjectById(int id);

        ISettleReturnsAndDebitsContainer GetNewContainerObjectByPurchaseEventId(int linkPurchaseId);

        void InjectBussinessRules(ISettleReturnsAndDebitsContainer container);
    }
}
