using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.BusinessRules;
using VALNEVIK.Huxley.UI.Framework.Mapping;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Carries business rules over to the wrapper properties they concern, through the property
    /// mappings of the wrapper type.
    /// </summary>
    public static class UIRuleConversion
    {
        /// <summary>
        /// Gives one wrapper rule for each wrapper property of <paramref name="uiObjectType"/> mapped
        /// to the property of the wrapper's business object that a business rule is for. Rules for
        /// unmapped properties are left out.
        /// </summary>
        public static IEnumerable<IUIBusinessRuleDescriptor> ConvertBusRulesToUIRules(Type uiObjectType, IEnumerable<IBusinessRuleDescriptor> businessRules)
        {
            var result = new List<IUIBusinessRuleDescriptor>();
            if (businessRules == null)
                return result;

            foreach (var rule in businessRules.Where(x => x != null && !string.IsNullOrEmpty(x.PropertyName)))
            {
                foreach (var uiPropertyName in UIModelProperty.GetUIModelPropertyNames(uiObjectType, null, rule.PropertyName))
                {
                    result.Add(new UIBusinessRuleDescriptor(uiObjectType, uiPropertyName, rule));
                }
            }

            return result;
        }

        /// <summary>
        /// Gives the rules of a wrapper list's items as rules of <paramref name="uiObjectType"/>,
        /// for the properties of the same name.
        /// </summary>
        public static IEnumerable<IUIBusinessRuleDescriptor> ConvertUIRulesByType(Type uiObjectType, IEnumerable<IUIBusinessRuleDescriptor> uiRules)
        {
            if (uiRules == null)
                return null;

            return uiRules.Select(x => Retarget(x, uiObjectType, x.PropertyName)).Where(x => x != null).ToList();
        }

        /// <summary>
        /// Gives the rules that <paramref name="sourceType"/> has for <paramref name="sourcePropertyName"/>
        /// as rules of each property of <paramref name="targetType"/> mapped to that property.
        /// </summary>
        public static IEnumerable<IUIBusinessRuleDescriptor> ConvertUIRulesToNewType(Type sourceType, Type targetType, IEnumerable<IUIBusinessRuleDescriptor> uiRules, string sourcePropertyName)
        {
            var result = new List<IUIBusinessRuleDescriptor>();
            if (uiRules == null)
                return result;

            var targetPropertyNames = UIModelProperty.GetUIModelPropertyNames(targetType, sourceType, sourcePropertyName);

            foreach (var rule in uiRules.Where(x => x != null && x.PropertyName == sourcePropertyName))
            {
                foreach (var targetPropertyName in targetPropertyNames)
                {
                    var converted = Retarget(rule, targetType, targetPropertyName);
                    if (converted != null)
                        result.Add(converted);
                }
            }

            return result;
        }

        private static IUIBusinessRuleDescriptor Retarget(IUIBusinessRuleDescriptor rule, Type uiObjectType, string propertyName)
        {
            var descriptor = rule as UIBusinessRuleDescriptor;
            return descriptor == null ? null : descriptor.Retarget(uiObjectType, propertyName);
        }
    }
}
