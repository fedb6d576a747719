/*
 * Saves and deletes bank-feed accounts through the container service and can be built from a
 * company file or an existing context. Both processing overrides call ProcessContainer, then
 * replace the container's BankFeedAccounts with the updated list the service returns through an
 * out parameter. After a save, the held container therefore carries the accounts as the service
 * now has them. The validating variant also appends the service's validation results to the
 * caller's list and returns the service's success flag unchanged.
 */
namespace VALNEVIK.Huxley.UI.Model.Context
{
    using System.Collections.Generic;

    using VALNEVIK.Huxley.API.Core.Validation;
    using VALNEVIK.Huxley.API.BankFeeds;
    using VALNEVIK.Huxley.ApplicationServices.Container;
    using VALNEVIK.Huxley.ApplicationServices.Container.API;
    using VALNEVIK.Huxley.UI.API.Base;
    using VALNEVIK.Huxley.UI.Model.Facades.Banking;

    public class ManageBankFeedsContext :
        Base.UIContextBusinessContainer<IManageBankFeedsContainer, IManageBankFeedsContainerService>, IManageBankFeedsContext
    {
        public ManageBankFeedsContext(IUICompanyFile companyFile) : base(companyFile)
        {
        }

        public ManageBankFeedsContext(IUIContext context) : base(context)
        {
        }

        protected override IManageBankFeedsContainer GetEmptyContainer()
        {
            return new ManageBankFeedsContainer();
        }

        protected override bool ExecuteProcessContainerWithValidation(IManageBankFeedsContainer container, List<IValidationResult> validationResults)
        {
            IEnumerable<IValidationResult> temp;
            IEnumerable<IBankFeedAccount> updatedBankFeedAccounts;

            bool result = ContainerService.ProcessContainer(container, out temp, out updatedBankFeedAccounts);
            // The updated accounts are assigned whether result is true or false, and before the
            // validation results are appended.
            container.BankFeedAccounts = updatedBankFeedAccounts;
            validationResults.AddRange(temp);

            return result;
        }

        protected override void ExecuteProcessContainer(IManageBankFeedsContainer container)
        {
            IEnumerable<IBankFeedAccount> updatedBankFeedAccounts;
            ContainerService.ProcessContainer(container, out updatedBankFeedAccounts);

            container.BankFeedAccounts = updatedBankFeedAccounts;
        }

        public void DeleteBankFeedAccount(UIBankFeedAccount uiBankFeedAccount)
        {
            // Only the wrapped BusinessObject is passed to the service, not the UI wrapper.
            ContainerService.DeleteBankFeedAccount(uiBankFeedAccount.BusinessObject);
        }
    }
}
