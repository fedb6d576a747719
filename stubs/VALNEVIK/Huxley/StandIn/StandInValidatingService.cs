// Business-layer stand-in.
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Base of the stand-in services that also check their records. A service checks only the
    /// rules it declares by overriding Check; records it has no rules for pass.
    /// </summary>
    public abstract class StandInValidatingService : StandInService, IValidator
    {
        protected StandInValidatingService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IValidationResult> Validate(object entity)
        {
            return Check(entity).ToList();
        }

        public IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames)
        {
            var names = new HashSet<string>(propertyNames ?? Enumerable.Empty<string>());
            return Check(entity).Where(r => names.Contains(r.PropertyName)).ToList();
        }

        public virtual IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType)
        {
            return Enumerable.Empty<IBusinessRuleDescriptor>();
        }

        /// <summary>
        /// The results of the service's own rules for the record.
        /// </summary>
        protected virtual IEnumerable<IValidationResult> Check(object entity)
        {
            return Enumerable.Empty<IValidationResult>();
        }
    }
}
