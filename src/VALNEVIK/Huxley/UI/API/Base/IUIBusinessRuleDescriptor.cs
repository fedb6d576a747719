using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Describes one business rule on a wrapper property, so a screen can show what the property
    /// requires.
    /// </summary>
    public interface IUIBusinessRuleDescriptor
    {
        /// <summary>
        /// The wrapper type the rule belongs to.
        /// </summary>
        Type ObjectType { get; }

        string PropertyName { get; }

        /// <summary>
        /// The name of the rule, e.g. "CommonBusinessRules.StringRequired".
        /// </summary>
        string RuleTag { get; }

        /// <summary>
        /// The name of a rule written for the wrapper, e.g. "CommonBusinessRules.StringMaxLength".
        /// </summary>
        string RuleName { get; }

        /// <summary>
        /// The rule's parameters (a length, a bound, a pattern).
        /// </summary>
        List<RuleParameter> Parameters { get; }
    }
}
