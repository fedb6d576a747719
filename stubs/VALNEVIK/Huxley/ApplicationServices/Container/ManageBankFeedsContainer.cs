// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ManageBankFeedsContainer : IManageBankFeedsContainer
    {
        public IEnumerable<IBankFeedAccount> BankFeedAccounts { get; set; }
    }
}
