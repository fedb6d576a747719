// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Loads and saves recurring transactions of the kind asked for.
    /// </summary>
    public interface IRecurringTransactionScheduleContainerService : IObjectContainerBusinessService<IRecurringTransactionScheduleContainerBase>
    {
        ICompositeObject<IRecurringTransactionScheduleContainerBase> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, RecurringTransactionContainerType containerType);

        ICompositeObject<IRecurringTransactionScheduleContainerBase> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions, RecurringTransactionContainerType containerType);
    }
}
