// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.CustomEmailContent;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Works through the to-do list: records the recurring transactions and sales chosen and clears the contact alerts chosen.
    /// </summary>
    public interface IToDoListContainerService : IObjectContainerBusinessService<IToDoListContainer>
    {
        void ProcessRecurringTransactions(IToDoListContainer container, out IEnumerable<int> processedScheduleIds);
        
        bool ProcessRecurringTransactions(IToDoListContainer container, out IEnumerable<int> processedScheduleIds, out IEnumerable<IValidationResult> validationResults);
        
        void ProcessRecurringSales(IToDoListContainer container, out IEnumerable<int> processedScheduleIds, out IEnumerable<IEventCreatedFromTemplate> createdEvents, out IDictionary<string, ICustomEmailContent> customEmailContents);
        
        bool ProcessRecurringSales(IToDoListContainer container, out IEnumerable<int> processedScheduleIds, out IEnumerable<IValidationResult> validationResults, out IEnumerable<IEventCreatedFromTemplate> createdEvents, out IDictionary<string, ICustomEmailContent> customEmailContents);
        
        void RemoveContactAlerts(IToDoListContainer container, out IEnumerable<int> removedContactLogIds);
        
        bool RemoveContactAlerts(IToDoListContainer container, out IEnumerable<int> removedContactLogIds, out IEnumerable<IValidationResult> validationResults);
    }
}
