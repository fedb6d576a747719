// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedRuleAccount : IBusinessObject
    {
        int AccountId { get; set; }
        IAccount Account { get; }
    }
}
