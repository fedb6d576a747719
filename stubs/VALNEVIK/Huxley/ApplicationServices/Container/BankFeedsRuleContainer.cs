// Business-layer stand-in.
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class BankFeedsRuleContainer : IBankFeedsRuleContainer
    {
        public IBankFeedRule BankFeedRule { get; set; }
    }
}
