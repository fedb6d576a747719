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
    /// Activities and their rules: an activity needs an id no other activity has and a name, and a
    /// chargeable one billed at the activity rate needs a rate.
    /// </summary>
    public class ActivityService : StandInService, IIntActivityService, IValidator
    {
        public ActivityService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IActivity GetItemById(int id)
        {
            return Data.Get<IActivity>(SetType.ActivityItem, id);
        }

        /// <summary>
        /// The rate a new slip takes: the activity's own rate when it bills at the activity rate
        /// (or is not hourly), otherwise the billing rate of the customer's or the employee's card.
        /// </summary>
        public decimal GetDefaultRate(int activityId, int? providerCardId, int? customerId)
        {
            var activity = GetItemById(activityId);
            if (activity == null || !activity.Chargeable)
            {
                return 0m;
            }
            if (activity.ActivityUnitType != ActivityUnit.Hour || activity.ActivityRateType == ActivityRateSource.ActivityRate)
            {
                return activity.Rate ?? 0m;
            }
            var cardId = activity.ActivityRateType == ActivityRateSource.CustomerRate ? customerId ?? 0 : providerCardId ?? 0;
            return JobsRecords.BillingRate(Data, cardId);
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            var activity = (IActivity)entity;
            var results = new List<IValidationResult>();
            if (string.IsNullOrWhiteSpace(activity.Identifier))
            {
                results.Add(ValidationFinding.Error(activity, "Identifier", RuleCode.Required));
            }
            else if (Data.List<IActivity>(SetType.ActivityItem).Any(a => a.Id != activity.Id && string.Equals(a.Identifier, activity.Identifier.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                results.Add(ValidationFinding.Error(activity, "Identifier", RuleCode.NotUnique));
            }
            if (string.IsNullOrWhiteSpace(activity.Name))
            {
                results.Add(ValidationFinding.Error(activity, "Name", RuleCode.Required));
            }
            if (activity.Rate < 0)
            {
                results.Add(ValidationFinding.Error(activity, "Rate", RuleCode.OutOfRange));
            }
            return results;
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return JobsRecords.Only(Validate(entity), propertyNames);
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return new[] { "Identifier", "Name", "Rate" }.Select(JobsRecords.Rule).ToList();
        }
    }
}
