/*
 * Declares the shared contract of a create-copy recurring setup, with a name and a read-only
 * schedule type. It has three pairs of methods for injecting and retrieving the schedule, the
 * create-from-template action and the template aggregate. Callers hand business objects in through
 * the Inject methods and read them back through the matching Get methods.
 */
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.UI.Model.Facades.Cards;
using VALNEVIK.Huxley.UI.Model.Facades.Jobs;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.UI.Model.Facades.RecurringTransactions
{
    public interface IUICreateCopyBase
    {
        /// <summary>
        /// Schedule type should be used to get correct UI label
        /// </summary>
        ScheduleType ScheduleType { get; }
        string Name { get; set; }

        void InjectScheduleBusinessObject(IPeriodicSchedule schedule);
        void InjectActionBusinessObject(ICreateFromTemplateAction action);
        void InjectTemplateBusinessObject(IAggregateRoot template);

        IPeriodicSchedule GetScheduleBusinessObject();
        ICreateFromTemplateAction GetActionBusinessObject();
        IAggregateRoot GetTemplateBusinessObject();
    }
}
