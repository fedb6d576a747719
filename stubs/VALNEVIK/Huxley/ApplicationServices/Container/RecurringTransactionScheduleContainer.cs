// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    /// <summary>
    /// Base of the recurring transaction containers; each kind only names its container class.
    /// </summary>
    public abstract class RecurringTransactionScheduleContainer : IRecurringTransactionScheduleContainerBase
    {
        public IPeriodicSchedule PeriodicSchedule { get; set; }

        public ISubPeriodicSchedule SubPeriodicSchedule { get; set; }

        public ICreateFromTemplateAction Action { get; set; }

        public IAggregateRoot Template { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> SubPeriodScheduleRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> PromptToCreateActionRules { get; set; }
    }
}
