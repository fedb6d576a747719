// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// A recurring transaction: its schedule (periodic or sub-periodic), the action it runs when
    /// due and the template the action records, with the rules of the schedule and action kinds.
    /// </summary>
    public interface IRecurringTransactionScheduleContainerBase : IObjectContainer
    {
        IPeriodicSchedule PeriodicSchedule { get; set; }

        ISubPeriodicSchedule SubPeriodicSchedule { get; set; }

        ICreateFromTemplateAction Action { get; set; }

        IAggregateRoot Template { get; set; }

        IEnumerable<IBusinessRuleDescriptor> SubPeriodScheduleRules { get; set; }

        IEnumerable<IBusinessRuleDescriptor> PromptToCreateActionRules { get; set; }
    }
}
