using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Carries the validation results of a wrapped wrapper over to the wrapper holding it.
    /// </summary>
    public static class UIResultConversion
    {
        /// <summary>
        /// Reports each result against every property of <paramref name="owner"/> mapped to the
        /// property it was raised for (first for the wrapped object's identity, then for any
        /// object of its type). Results no property maps to are left out.
        /// </summary>
        public static IEnumerable<IUIValidationResult> ConvertUIResultsByType(IUIValidatable owner, IEnumerable<IUIValidationResult> results)
        {
            var converted = new List<IUIValidationResult>();
            if (owner == null || results == null)
                return converted;

            var ownerType = owner.GetType();
            foreach (var result in results.Where(x => x != null && x.UIObject != null))
            {
                var sourceType = result.UIObject.GetType();
                var identity = (result.UIObject as IUIObject)?.GetIdentity();

                var names = identity.HasValue
                    ? UIModelProperty.GetUIModelPropertyNames(ownerType, sourceType, result.PropertyName, identity)
                    : new string[0];
                if (!names.Any())
                    names = UIModelProperty.GetUIModelPropertyNames(ownerType, sourceType, result.PropertyName);

                foreach (var name in names)
                {
                    converted.Add(new UIValidationResult(owner, name, result));
                }
            }

            return converted;
        }
    }
}
