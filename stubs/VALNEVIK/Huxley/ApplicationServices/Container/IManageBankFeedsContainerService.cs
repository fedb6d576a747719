// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IManageBankFeedsContainerService : IObjectContainerBusinessService<IManageBankFeedsContainer>
    {
        bool ProcessContainer(IManageBankFeedsContainer container, out IEnumerable<IValidationResult> validationResults, out IEnumerable<IBankFeedAccount> bankFeedAccounts);
        void ProcessContainer(IManageBankFeedsContainer container, out IEnumerable<IBankFeedAccount> bankFeedAccounts);
        void DeleteBankFeedAccount(IBankFeedAccount bankFeedAccount);
    }
}
