/*
 * Defines the to-do list container context, which exposes a settable container type and read-only
 * results. The results are removed contact log ids, events created from templates, processed
 * recurring schedule ids, and custom email contents keyed by string.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.API.ApplicationServices.CustomEmailContent;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IToDoListContext : IUIContainerContext<IToDoListContainer>
    {
        ToDoContainerType ToDoContainerType { get; set; }
        IEnumerable<int> RemovedContactLogIds { get; }
        IEnumerable<IEventCreatedFromTemplate> CreatedEvents { get; }
        IEnumerable<int> ProcessedRecurringTransScheduleIds { get; }
        IDictionary<string, ICustomEmailContent> CustomEmailContents { get; }
    }
}
