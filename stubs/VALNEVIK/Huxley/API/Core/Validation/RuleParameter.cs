// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Validation
{
    /// <summary>
    /// One named parameter of a business rule (a precision, a bound, a pattern), held as text.
    /// </summary>
    public class RuleParameter
    {
        public string Name { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// The kind of parameter, e.g. "ValidChars" for a pattern of the characters allowed.
        /// </summary>
        public string Type { get; set; }
    }
}
