/*
 * Extends the IPayLiabilitiesContainer business context with a reversal loader, a loader keyed by
 * account id, a rule-injection step for a given container, and an int-returning check over a list
 * of employee payment ids.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPayLiabilitiesContext : IUIContainerBusinessContext<IPayLiabilitiesContainer>
    {
        int? UpdatedId { get; }

        void InjectBusinessRules(IPayLiabilitiesContainer container);

        IPayLiabilitiesContainer GetReversalContainerObjectById(int id);

        IPayLiabilitiesContainer SetupAccountPropertiesById(int accountId);

        int IsLinesToEventDeleted(IList<int> listOfEmployeePayments);
    }
}
