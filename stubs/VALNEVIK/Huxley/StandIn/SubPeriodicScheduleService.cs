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
    /// Schedules that also remind within each period: a new one is monthly, starting and due today.
    /// </summary>
    public class SubPeriodicScheduleService : StandInValidatingService, ISubPeriodicScheduleService
    {
        public SubPeriodicScheduleService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ISubPeriodicSchedule GetItemById(int id)
        {
            return Data.Get<ISubPeriodicSchedule>(SetType.RecurringSchedule, id);
        }

        public ISubPeriodicSchedule GetNewItem()
        {
            return Record.Create<ISubPeriodicSchedule>(PeriodicScheduleService.Defaults());
        }

        protected override IEnumerable<IValidationResult> Check(object entity)
        {
            return RecurringSchedules.Check(Data, entity as IPeriodicSchedule);
        }
    }
}
