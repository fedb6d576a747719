// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Jobs and their rules: a job needs a number no other job has and a name, and its parent
    /// must be a header job.
    /// </summary>
    public class JobService : StandInService, IJobService, IValidator
    {
        public JobService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IJob GetItemById(int id)
        {
            return JobsRecords.Job(Data, id);
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            var job = (IJob)entity;
            var results = new List<IValidationResult>();
            if (string.IsNullOrWhiteSpace(job.Identifier))
            {
                results.Add(ValidationFinding.Error(job, "Identifier", RuleCode.Required));
            }
            else if (Data.List<IJob>(SetType.JobItem).Any(j => j.Id != job.Id && string.Equals(j.Identifier, job.Identifier.Trim(), StringComparison.OrdinalIgnoreCase)))
            {
                results.Add(ValidationFinding.Error(job, "Identifier", RuleCode.NotUnique));
            }
            if (string.IsNullOrWhiteSpace(job.Name))
            {
                results.Add(ValidationFinding.Error(job, "Name", RuleCode.Required));
            }
            if (job.ParentJobId.HasValue)
            {
                var parent = Data.Get<IJob>(SetType.JobItem, job.ParentJobId.Value);
                if (parent == null || !parent.IsHeader || parent.Id == job.Id)
                {
                    results.Add(ValidationFinding.Error(job, "ParentJobId", RuleCode.NotAHeader));
                }
            }
            if (job.PercentCompleted < 0 || job.PercentCompleted > 100)
            {
                results.Add(ValidationFinding.Error(job, "PercentCompleted", RuleCode.OutOfRange));
            }
            return results;
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            return JobsRecords.Only(Validate(entity), propertyNames);
        }

        public IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return new[] { "Identifier", "Name", "ParentJobId", "PercentCompleted" }.Select(JobsRecords.Rule).ToList();
        }
    }
}
