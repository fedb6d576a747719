// Business-layer stand-in.
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.API.Services.Core
{
    /// <summary>
    /// Checks records against the business rules of their type.
    /// </summary>
    public interface IValidator
    {
        /// <summary>
        /// Checks every property of the record.
        /// </summary>
        IEnumerable<IValidationResult> Validate(object entity);

        /// <summary>
        /// Checks only the named properties of the record.
        /// </summary>
        IEnumerable<IValidationResult> Validate(object entity, IEnumerable<string> propertyNames);

        /// <summary>
        /// The business rules records of this type are checked against.
        /// </summary>
        IEnumerable<IBusinessRuleDescriptor> GetValidationRules(Type entityType);
    }
}
