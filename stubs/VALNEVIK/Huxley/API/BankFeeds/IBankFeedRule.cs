// Business-layer stand-in.
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.API.BankFeeds
{
    public interface IBankFeedRule : IBusinessObject
    {
    }
}
