using System.Collections.Generic;
using VALNEVIK.Huxley.API.ApplicationServices.CustomEmailContent;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.ToDoList;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class ToDoListContext : UIContextBusinessContainer<IToDoListContainer, IToDoListContainerService>, IToDoListContext
    {

        #region Constructor

        public ToDoListContext(IUICompanyFile cf)
            : base(cf)
        { }
        #endregion
        
        /// <summary>
        /// Written by both the recurring transaction and the recurring sale branches, so it holds
        /// the ids from whichever of them ran last.
        /// </summary>
        private IEnumerable<int> _processedRecurringTransScheduleIds;

        private IEnumerable<int> _removedContactLogIds;

        /// <summary>
        /// _createdEvents and _customEmailContents are filled only by the recurring sales branch.
        /// </summary>
        private IEnumerable<IEventCreatedFromTemplate> _createdEvents;

        private IDictionary<string, ICustomEmailContent> _customEmailContents;
        protected override IToDoListContainer GetEmptyContainer()
        {
            return new ToDoListContainer();
        }

        /// <summary>
        /// Must be set before processing, because it decides the service call and is copied onto
        /// the container.
        /// </summary>
        public ToDoContainerType ToDoContainerType { get; set; }
        protected override void ExecuteProcessContainer(IToDoListContainer container)
        {
            // The container is given the type before the service call, so the service sees the
            // same mode the context dispatches on.
            container.ContainerType = ToDoContainerType;
            switch (ToDoContainerType)
            {
                case ToDoContainerType.RecurringTransactions:
                    ContainerService.ProcessRecurringTransactions(container, out _processedRecurringTransScheduleIds);
                    break;
                case ToDoContainerType.RecurringSales:
                    ContainerService.ProcessRecurringSales(container, out _processedRecurringTransScheduleIds,
                        out _createdEvents, out _customEmailContents);
                    break;
                case ToDoContainerType.ContactsAlert:
                    ContainerService.RemoveContactAlerts(container, out _removedContactLogIds);
                    break;
                default:
                    // Types without a dedicated service method use the base class processing.
                    base.ExecuteProcessContainer(container);
                    break;
            }
        }

        protected override bool ExecuteProcessContainerWithValidation(IToDoListContainer container, List<IValidationResult> validationResults)
        {
            container.ContainerType = ToDoContainerType;
            switch (ToDoContainerType)
            {
                case ToDoContainerType.RecurringTransactions:
                    IEnumerable<IValidationResult> results;
                    var retVal1 = ContainerService.ProcessRecurringTransactions(container, out _processedRecurringTransScheduleIds, out results);
                    validationResults.AddRange(results);
                    return retVal1;
                case ToDoContainerType.RecurringSales:
                    IEnumerable<IValidationResult> resultsRecurring;
                    // For recurring sales, the validation results come before the created events
                    // and email contents in the argument order, unlike the non-validating
                    // overload.
                    var retVal2 = ContainerService.ProcessRecurringSales(container, out _processedRecurringTransScheduleIds,
                        out resultsRecurring,
                        out _createdEvents, out _customEmailContents);
                    validationResults.AddRange(resultsRecurring);
                    return retVal2;
                case ToDoContainerType.ContactsAlert:
                    IEnumerable<IValidationResult> resultsRead;
                    var retValContacts = ContainerService.RemoveContactAlerts(container, out _removedContactLogIds, out resultsRead);
                    validationResults.AddRange(resultsRead);
                    return retValContacts;
                default:
                    // Unmatched types defer to the base validation path, which fills
                    // validationResults itself.
                    return base.ExecuteProcessContainerWithValidation(container, validationResults);
            }
        }

        public IEnumerable<int> ProcessedRecurringTransScheduleIds
        {
            get { return _processedRecurringTransScheduleIds; }
        }

        public IEnumerable<int> RemovedContactLogIds
        {
            get { return _removedContactLogIds; }
        }

        public IEnumerable<IEventCreatedFromTemplate> CreatedEvents
        {
            get { return _createdEvents; }
        }

        public IDictionary<string, ICustomEmailContent> CustomEmailContents
        {
            get { return _customEmailContents; }
        }
    }
}
