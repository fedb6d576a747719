using System;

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
    }
}
