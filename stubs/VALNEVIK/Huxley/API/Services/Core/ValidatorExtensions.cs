// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.API.Services.Core
{
    /// <summary>
    /// Checks of a single property.
    /// </summary>
    public static class ValidatorExtensions
    {
        /// <summary>
        /// Checks only the named property of the record.
        /// </summary>
        public static IEnumerable<IValidationResult> Validate(this IValidator validator, object entity, string propertyName)
        {
            return validator.Validate(entity, new[] { propertyName });
        }
    }
}
