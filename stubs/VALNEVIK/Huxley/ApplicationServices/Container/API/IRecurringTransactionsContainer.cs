// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The company's recurring transactions.
    /// </summary>
    public interface IRecurringTransactionsContainer : IObjectContainer
    {
        List<IScheduleList> RecurringSchedules { get; set; }
    }
}
