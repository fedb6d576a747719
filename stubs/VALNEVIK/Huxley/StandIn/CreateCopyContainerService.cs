// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Copies a template onto a schedule: the template is stored as a new one and the schedule,
    /// which needs a name, is stored pointing at it. A saved schedule loads with its template.
    /// </summary>
    public class CreateCopyContainerService : StandInContainerService<ICreateCopyContainer>, ICreateCopyContainerService
    {
        public CreateCopyContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public void ProcessContainer(ICreateCopyContainer container, out int scheduleId)
        {
            StopOnError(Validate(container));
            scheduleId = Store(container);
        }

        public bool ProcessContainer(ICreateCopyContainer container, out IEnumerable<IValidationResult> validationResults, out int scheduleId)
        {
            scheduleId = 0;
            var success = ProcessContainer(container, out validationResults);
            if (success)
            {
                scheduleId = Record.Get<int>(container.Schedule, "Id");
            }
            return success;
        }

        protected override ICreateCopyContainer Load(int? id)
        {
            var schedule = id.HasValue ? Data.Get<API.Core.IBusinessObject>(SetType.RecurringSchedule, id.Value) : null;
            return new CreateCopyContainer
            {
                Schedule = schedule,
                Template = schedule == null ? null : Data.Get<API.Core.IAggregateRoot>(SetType.RecurringTemplate, Record.Get<int>(schedule, "TemplateId")),
            };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            var container = entity as ICreateCopyContainer;
            if (container == null)
            {
                yield break;
            }
            if (container.Template == null)
            {
                yield return ValidationFinding.Error(container, nameof(container.Template), RuleCode.RecordMissing);
            }
            if (container.Schedule == null)
            {
                yield return ValidationFinding.Error(container, nameof(container.Schedule), RuleCode.RecordMissing);
            }
            else if (string.IsNullOrWhiteSpace(Record.Get<string>(container.Schedule, "Name")))
            {
                yield return ValidationFinding.Error(container.Schedule, "Name", RuleCode.StringRequired);
            }
            else if (Data.List<API.Core.IBusinessObject>(SetType.RecurringSchedule).Any(s => string.Equals(Record.Get<string>(s, "Name"), Record.Get<string>(container.Schedule, "Name").Trim(), System.StringComparison.OrdinalIgnoreCase)))
            {
                // The copy is a new schedule, so it may not take the name of any stored one.
                yield return ValidationFinding.Error(container.Schedule, "Name", RuleCode.NotUnique);
            }
        }

        protected override void Save(ICreateCopyContainer container)
        {
            Store(container);
        }

        /// <summary>
        /// Stores the copy and its schedule; the schedule's id is set on the container's schedule.
        /// </summary>
        private int Store(ICreateCopyContainer container)
        {
            // A recurring transaction's schedule is copied whole: a new schedule, not yet posted,
            // running a copy of its action on the copied template.
            var schedule = container.Schedule as IPeriodicSchedule;
            var action = schedule != null && schedule.Actions.Any() ? Data.Get<ICreateFromTemplateAction>(SetType.RecurringAction, schedule.Actions.First()) : null;
            if (action != null)
            {
                var copy = Record.Copy(schedule);
                Record.Set(copy, "Id", 0);
                Record.Set(copy, "LastPosted", (System.DateTime?)null);
                Record.Set(action, "Id", 0);
                var copiedTemplate = Record.Copy(container.Template);
                Record.Set(copiedTemplate, "Id", 0);
                container.Schedule = copy;
                return RecurringSchedules.Store(Data, copy, action, copiedTemplate);
            }

            var template = Record.Copy(container.Template);
            Record.Set(template, "Id", 0);
            var templateId = Data.Save(SetType.RecurringTemplate, template);
            Record.Set(container.Schedule, "TemplateId", templateId);
            var scheduleId = Data.Save(SetType.RecurringSchedule, container.Schedule);
            Record.Set(container.Schedule, "Id", scheduleId);
            return scheduleId;
        }
    }
}
