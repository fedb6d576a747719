// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Validation
{
    /// <summary>
    /// A business rule on one property of a record type.
    /// </summary>
    public interface IBusinessRuleDescriptor
    {
        /// <summary>
        /// The type of record the rule checks.
        /// </summary>
        System.Type ObjectType { get; }

        string PropertyName { get; }

        /// <summary>
        /// True when the rule can be checked without asking the server.
        /// </summary>
        bool IsServerIndependent { get; }
        string RuleTag { get; }
    }
}
