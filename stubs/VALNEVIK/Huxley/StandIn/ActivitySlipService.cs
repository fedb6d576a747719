// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities.TimeBilling;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.TimeBilling;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Activity slips and their rules: a slip needs the card of whoever did the work and an
    /// activity, its units cannot be negative, and no more can be billed than it bills.
    /// </summary>
    public class ActivitySlipService : StandInService, IActivitySlipService, IValidator
    {
        public ActivitySlipService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IActivitySlip GetItemById(int id)
        {
            return Data.Get<IActivitySlip>(SetType.ActivitySlip, id);
        }

        public IActivitySlip GetNewItem()
        {
            var slip = Record.Create<IActivitySlip>();
            slip.Date = DateTime.Today;
            return slip;
        }

        public decimal GetCostPerHourByCardId(int cardId)
        {
            return JobsRecords.CostPerHour(Data, cardId);
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            var slip = (IActivitySlip)entity;
            var results = new List<IValidationResult>();
            if (slip.ProviderCardId <= 0)
            {
                results.Add(ValidationFinding.Error(slip, "ProviderCardId", RuleCode.Required));
            }
            if (slip.ActivityId == 0 || Data.Get<IActivity>(SetType.ActivityItem, slip.ActivityId) == null)
            {
                results.Add(ValidationFinding.Error(slip, "ActivityId", RuleCode.Required));
            }
            if (slip.UnitCount < 0)
            {
                results.Add(ValidationFinding.Error(slip, "UnitCount", RuleCode.OutOfRange));
            }
            if (slip.AlreadyBilledAmount > JobsRecords.Billable(slip))
            {
                results.Add(ValidationFinding.Error(slip, "AlreadyBilledAmount", RuleCode.OutOfRange));
            }
            return results;
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return JobsRecords.Only(Validate(entity), propertyNames);
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return new[] { "ProviderCardId", "ActivityId", "UnitCount", "AlreadyBilledAmount" }.Select(JobsRecords.Rule).ToList();
        }

        /// <summary>
        /// Stores the slip; one without a number takes the next one.
        /// </summary>
        public void Save(IActivitySlip slip)
        {
            if (string.IsNullOrEmpty(slip.EventId))
            {
                slip.EventId = JobsRecords.NextSlipNumber(Data);
            }
            Record.Set(slip, "Id", Data.Save(SetType.ActivitySlip, slip));
        }
    }
}
