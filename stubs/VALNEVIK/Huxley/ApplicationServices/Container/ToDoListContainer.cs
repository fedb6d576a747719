// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ToDoListContainer : IToDoListContainer
    {
        public ToDoContainerType ContainerType { get; set; }
        
        public List<IScheduleList> RecurringSchedules { get; set; } = new List<IScheduleList>();
        
        public List<IContactAlertList> ContactAlerts { get; set; } = new List<IContactAlertList>();
    }
}
