// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// One activity with its registers for the two fiscal years asked for; saving checks the
    /// activity's rules and stores it.
    /// </summary>
    public class ActivityDetailContainerService : StandInService, IActivityDetailContainerService
    {
        public ActivityDetailContainerService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        private ActivityService Activities => new ActivityService(CompanyFile);

        public ICompositeObject<IActivityDetailContainer> GetContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int id, int currentYearIndex, int previousYearIndex)
        {
            var activity = Activities.GetItemById(id);
            if (activity == null)
            {
                return null;
            }
            var registers = new[] { previousYearIndex, currentYearIndex }.Distinct().Select(year => JobsRecords.Registers(Data, id, year)).ToList();
            return Build(objectSetVersions, activity, registers, registers.Last());
        }

        public ICompositeObject<IActivityDetailContainer> GetNewContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int currentYearIndex, int previousYearIndex)
        {
            var activity = Record.Create<IActivity>();
            activity.ActivityUnitType = ActivityUnit.Hour;
            activity.ActivityRateType = ActivityRateSource.ActivityRate;
            activity.Chargeable = true;
            activity.IsVisible = true;
            return Build(objectSetVersions, activity, new List<ITimeBillingTaskRegisters>(), JobsRecords.Registers(Data, 0, currentYearIndex));
        }

        public ICompositeObject<IActivityDetailContainer> GetCompositeObject(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            return GetCompositeObjectNewContainer(objectSetVersions);
        }

        public ICompositeObject<IActivityDetailContainer> GetCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id)
        {
            var year = Data.Single<API.Entities.IAccountingProperties>(SetType.AccountingProperties)?.CurrentFiscalYear ?? DateTime.Today.Year;
            return GetContainerObject(objectSetVersions, id, year, year - 1);
        }

        public ICompositeObject<IActivityDetailContainer> GetCompositeObjectNewContainer(IEnumerable<IObjectSetVersion> objectSetVersions)
        {
            var year = Data.Single<API.Entities.IAccountingProperties>(SetType.AccountingProperties)?.CurrentFiscalYear ?? DateTime.Today.Year;
            return GetNewContainerObject(objectSetVersions, year, year - 1);
        }

        private ICompositeObject<IActivityDetailContainer> Build(IEnumerable<IObjectSetVersion> objectSetVersions, IActivity activity, List<ITimeBillingTaskRegisters> registers, ITimeBillingTaskRegisters current)
        {
            var container = new ActivityDetailContainer { Activity = activity, TimeBillingTaskRegistersList = registers, CurrentYearTimeBillingTaskRegisters = current };
            return CompositeBuilder.Build<IActivityDetailContainer>(CompanyFile, objectSetVersions, container, false, out _);
        }

        public bool ProcessContainer(IActivityDetailContainer container, out IEnumerable<IValidationResult> warnings)
        {
            warnings = Activities.Validate(container.Activity).ToList();
            if (warnings.Any())
            {
                return false;
            }
            Save(container.Activity);
            return true;
        }

        public void ProcessContainer(IActivityDetailContainer container)
        {
            StopOnError(Activities.Validate(container.Activity));
            Save(container.Activity);
        }

        private void Save(IActivity activity)
        {
            activity.Identifier = activity.Identifier.Trim();
            Record.Set(activity, "Id", Data.Save(SetType.ActivityItem, activity));
        }
    }
}
