// Business-layer stand-in.
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IBankFeedsRuleContainer : IObjectContainer
    {
        IBankFeedRule BankFeedRule { get; set; }
    }
}
