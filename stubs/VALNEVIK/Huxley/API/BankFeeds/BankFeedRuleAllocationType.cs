// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.BankFeeds
{
    public enum BankFeedRuleAllocationType
    {
        Amount,
        ValueAsPercentage,

        /// <summary>
        /// The same allocation by share as ValueAsPercentage, under the name new lines use.
        /// </summary>
        Percentage = ValueAsPercentage,
    }
}
