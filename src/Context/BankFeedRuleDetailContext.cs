namespace VALNEVIK.Huxley.UI.Model.Context
{
    using Base;
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.ApplicationServices.Container;

    /// <summary>
    /// Screen context for a single bank feed rule; saves through the rule container service and
    /// keeps the saved rule on the container.
    /// </summary>
    public class BankFeedRuleDetailContext :
        UIContextBusinessContainer<IBankFeedsRuleContainer, IBankFeedsRuleContainerService>,
        IBankFeedRuleDetailContext
    {
        public BankFeedRuleDetailContext(IUICompanyFile companyFile)
            : base(companyFile)
        {        
        }

        public BankFeedRuleDetailContext(IUIContext context) : base(context)
        { 
        }

        /// <summary>
        /// Used when no stored container is available, so the screen always starts from a fresh
        /// rule container.
        /// </summary>
        protected override IBankFeedsRuleContainer GetEmptyContainer()
        {
            return new BankFeedsRuleContainer();
        }

        /// <summary>
        /// Validation results from the service are appended to the caller's list rather than
        /// replacing it, so earlier results are kept.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IBankFeedsRuleContainer container, List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> temp;
            IBankFeedRule bankFeedRule;
            bool result = ContainerService.ProcessContainer(container, out temp, out bankFeedRule);
            
            //Need to set container.BankFeedRule to the UpdatedbankRule so if we did a save using ctrl-s
            //it gets the latest bankfeed rule and Id to allow a second save
            container.BankFeedRule = bankFeedRule;
  
            validationResults.AddRange(temp);
            return result;
        }

        /// <summary>
        /// Save path without validation; the service's returned rule still overwrites the
        /// container's rule.
        /// </summary>
        protected override void ExecuteProcessContainer(IBankFeedsRuleContainer container)
        {
            IBankFeedRule updatedBankRule;
            ContainerService.ProcessContainer(container, out updatedBankRule);

            //Need to set container.BankFeedRule to the UpdatedbankRule so if we did a save using ctrl-s
            //it gets the latest bankfeed rule and Id to allow a second save
            container.BankFeedRule = updatedBankRule;
        }
    }
}
