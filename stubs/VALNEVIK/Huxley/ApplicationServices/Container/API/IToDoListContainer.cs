// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The to-do list: the recurring transactions due and the cards to contact again.
    /// </summary>
    public interface IToDoListContainer : IObjectContainer
    {
        ToDoContainerType ContainerType { get; set; }
        
        List<IScheduleList> RecurringSchedules { get; set; }
        
        List<IContactAlertList> ContactAlerts { get; set; }
    }
}
