// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.RecurringTransaction;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Schedules due once a period: a new one is monthly, starting and due today.
    /// </summary>
    public class PeriodicScheduleService : StandInValidatingService, IPeriodicScheduleService
    {
        public PeriodicScheduleService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IPeriodicSchedule GetItemById(int id)
        {
            return Data.Get<IPeriodicSchedule>(SetType.RecurringSchedule, id);
        }

        public IPeriodicSchedule GetNewItem()
        {
            return Record.Create<IPeriodicSchedule>(Defaults());
        }

        /// <summary>
        /// The values a new schedule starts with.
        /// </summary>
        public static Dictionary<string, object> Defaults()
        {
            return new Dictionary<string, object>
            {
                { nameof(IPeriodicSchedule.Frequency), ScheduleFrequency.Monthly },
                { nameof(IPeriodicSchedule.StartDate), (DateTime?)DateTime.Today },
                { nameof(IPeriodicSchedule.NextDueDate), DateTime.Today },
            };
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            return RecurringSchedules.Check(Data, entity as IPeriodicSchedule);
        }
    }
}
