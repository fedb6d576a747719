// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.ApplicationServices.CustomEmailContent;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The to-do list: the company's recurring schedules with what is due, and recording them.
    /// Recording a schedule makes its transaction from the template, posts it today and moves its
    /// next due date on by its frequency.
    /// </summary>
    public class ToDoListContainerService : StandInContainerService<IToDoListContainer>, IToDoListContainerService
    {
        public ToDoListContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public void ProcessRecurringTransactions(IToDoListContainer container, out IEnumerable<int> processedScheduleIds)
        {
            processedScheduleIds = Record(container, out _).Select(e => e.Key).ToList();
        }

        public bool ProcessRecurringTransactions(IToDoListContainer container, out IEnumerable<int> processedScheduleIds, out IEnumerable<IValidationResult> validationResults)
        {
            var saved = RecordAll(container, out var recorded, out var results);
            processedScheduleIds = recorded.Select(e => e.Key).ToList();
            validationResults = results;
            return saved;
        }

        public void ProcessRecurringSales(IToDoListContainer container, out IEnumerable<int> processedScheduleIds, out IEnumerable<IEventCreatedFromTemplate> createdEvents, out IDictionary<string, ICustomEmailContent> customEmailContents)
        {
            ProcessRecurringSales(container, out processedScheduleIds, out _, out createdEvents, out customEmailContents);
        }

        public bool ProcessRecurringSales(IToDoListContainer container, out IEnumerable<int> processedScheduleIds, out IEnumerable<IValidationResult> validationResults, out IEnumerable<IEventCreatedFromTemplate> createdEvents, out IDictionary<string, ICustomEmailContent> customEmailContents)
        {
            var saved = RecordAll(container, out var recorded, out var results);
            processedScheduleIds = recorded.Select(e => e.Key).ToList();
            createdEvents = recorded.Select(e => e.Value).ToList();
            customEmailContents = new Dictionary<string, ICustomEmailContent>();
            validationResults = results;
            return saved;
        }

        /// <summary>
        /// Clears the follow-up date of each chosen alert's stored contact log; gives the ids found.
        /// </summary>
        public void RemoveContactAlerts(IToDoListContainer container, out IEnumerable<int> removedContactLogIds)
        {
            var removed = new List<int>();
            foreach (var alert in container.ContactAlerts ?? new List<IContactAlertList>())
            {
                var log = Data.Get<IContactLog>(SetType.ContactLog, alert.Id);
                if (log != null)
                {
                    log.NextContactDate = null;
                    Data.Save(SetType.ContactLog, log);
                    removed.Add(alert.Id);
                }
            }
            removedContactLogIds = removed;
        }

        public bool RemoveContactAlerts(IToDoListContainer container, out IEnumerable<int> removedContactLogIds, out IEnumerable<IValidationResult> validationResults)
        {
            RemoveContactAlerts(container, out removedContactLogIds);
            validationResults = new List<IValidationResult>();
            return true;
        }

        protected override IToDoListContainer Load(int? id)
        {
            return new ToDoListContainer
            {
                RecurringSchedules = Data.List<IBusinessObject>(SetType.RecurringSchedule)
                    .Where(s => !id.HasValue || s.Id == id.Value)
                    .Select(s => StandIn.Record.Project<IScheduleList>(s))
                    .OrderBy(s => s.NextDue ?? DateTime.MaxValue).ThenBy(s => s.Name)
                    .ToList(),
            };
        }

        protected override void Save(IToDoListContainer container)
        {
            Record(container, out _);
        }

        /// <summary>
        /// Records the chosen schedules when none of them is refused; records none otherwise, and
        /// gives the findings.
        /// </summary>
        private bool RecordAll(IToDoListContainer container, out List<KeyValuePair<int, IEventCreatedFromTemplate>> recorded, out List<IValidationResult> results)
        {
            List<KeyValuePair<int, IEventCreatedFromTemplate>> made = null;
            List<IValidationResult> found = null;
            var saved = Data.Attempt(() =>
            {
                made = Record(container, out found);
                return !found.Any();
            });
            recorded = saved ? made : new List<KeyValuePair<int, IEventCreatedFromTemplate>>();
            results = found;
            return saved;
        }

        /// <summary>
        /// Records each chosen schedule that is still stored; a missing one is a finding. Gives
        /// each recorded schedule's id with the transaction made from it.
        /// </summary>
        private List<KeyValuePair<int, IEventCreatedFromTemplate>> Record(IToDoListContainer container, out List<IValidationResult> results)
        {
            results = new List<IValidationResult>();
            var recorded = new List<KeyValuePair<int, IEventCreatedFromTemplate>>();
            foreach (var chosen in container.RecurringSchedules ?? new List<IScheduleList>())
            {
                var schedule = Data.Get<IBusinessObject>(SetType.RecurringSchedule, chosen.Id);
                if (schedule == null)
                {
                    results.Add(ValidationFinding.Error(chosen, nameof(chosen.Id), RuleCode.RecordMissing));
                    continue;
                }

                var today = DateTime.Today;
                var made = RecurringSchedules.RecordDue(CompanyFile, schedule, results);
                if (made == null)
                {
                    continue;
                }

                var template = Data.Get<IAggregateRoot>(SetType.RecurringTemplate, StandIn.Record.Get<int>(schedule, "TemplateId"));
                recorded.Add(new KeyValuePair<int, IEventCreatedFromTemplate>(schedule.Id, StandIn.Record.Create<IEventCreatedFromTemplate>(new Dictionary<string, object>
                {
                    { nameof(IEventCreatedFromTemplate.Memo), StandIn.Record.Get<string>(template, "Memo") ?? StandIn.Record.Get<string>(schedule, "Name") },
                    { nameof(IEventCreatedFromTemplate.LastPosted), (DateTime?)today },
                })));
            }
            return recorded;
        }
    }
}
