using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.BusinessRules
{
    /// <summary>
    /// A business rule as it applies to one property of a wrapper type: either a rule written for
    /// the wrapper, or a business-layer rule carried over to the wrapper property it maps to.
    /// </summary>
    public class UIBusinessRuleDescriptor : IUIBusinessRuleDescriptor
    {
        public UIBusinessRuleDescriptor(Type uiObjectType, string propertyName, string ruleName, string ruleDescription, List<RuleParameter> parameters)
        {
            ObjectType = uiObjectType;
            PropertyName = propertyName;
            RuleName = ruleName;
            RuleDescription = ruleDescription;
            Parameters = parameters ?? new List<RuleParameter>();
        }

        /// <summary>
        /// The same, for parameters given as any sequence.
        /// </summary>
        public UIBusinessRuleDescriptor(Type uiObjectType, string propertyName, string ruleName, string ruleDescription, IEnumerable<RuleParameter> parameters)
            : this(uiObjectType, propertyName, ruleName, ruleDescription, parameters?.ToList())
        {
        }

        public UIBusinessRuleDescriptor(Type uiObjectType, string propertyName, IBusinessRuleDescriptor businessRule)
        {
            ObjectType = uiObjectType;
            PropertyName = propertyName;
            BusinessRule = businessRule;
        }

        /// <summary>
        /// The same rule as an existing descriptor, applied to another wrapper type and property.
        /// </summary>
        public UIBusinessRuleDescriptor(Type uiObjectType, string propertyName, IUIBusinessRuleDescriptor rule)
        {
            ObjectType = uiObjectType;
            PropertyName = propertyName;
            var descriptor = rule as UIBusinessRuleDescriptor;
            BusinessRule = descriptor?.BusinessRule;
            RuleName = descriptor != null ? descriptor.RuleName : rule.RuleTag;
            RuleDescription = descriptor?.RuleDescription;
            Parameters = descriptor?.Parameters ?? new List<RuleParameter>();
        }

        public Type ObjectType { get; }

        public string PropertyName { get; }

        public string RuleName { get; }

        public string RuleDescription { get; }

        public List<RuleParameter> Parameters { get; }

        /// <summary>
        /// The business-layer rule this descriptor carries over, or null for a wrapper rule.
        /// </summary>
        public IBusinessRuleDescriptor BusinessRule { get; }

        /// <summary>
        /// The kind of rule: the business-layer rule's tag, or the wrapper rule's name.
        /// </summary>
        public string RuleTag => BusinessRule != null ? BusinessRule.RuleTag : RuleName;

        /// <summary>
        /// Gets the same rule for another wrapper type and property.
        /// </summary>
        internal UIBusinessRuleDescriptor Retarget(Type uiObjectType, string propertyName)
        {
            return BusinessRule != null
                ? new UIBusinessRuleDescriptor(uiObjectType, propertyName, BusinessRule)
                : new UIBusinessRuleDescriptor(uiObjectType, propertyName, RuleName, RuleDescription, Parameters);
        }
    }
}
