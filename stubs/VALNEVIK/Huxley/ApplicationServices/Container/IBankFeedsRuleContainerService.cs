// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.BankFeeds;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IBankFeedsRuleContainerService : IObjectContainerBusinessService<IBankFeedsRuleContainer>
    {
        bool ProcessContainer(IBankFeedsRuleContainer container, out IEnumerable<IValidationResult> validationResults, out IBankFeedRule bankFeedRule);
        void ProcessContainer(IBankFeedsRuleContainer container, out IBankFeedRule bankFeedRule);
    }
}
