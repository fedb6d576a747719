using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Model.Facades.Base
{
    /// <summary>
    /// This is a cache item for the last validation results of a property of a business object
    /// </summary>
    internal class LastValidationResultsCacheItem
    {
        /// <summary>
        /// One entry per business object and property pair; LastObjectValue is the value the
        /// ValidationResults were produced for.
        /// </summary>
        public object LastObjectValue;		
		public object BusinessObject;
		public string PropertyName;				
		public IEnumerable<IValidationResult> ValidationResults;				
	}
}
