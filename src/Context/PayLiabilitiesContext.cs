using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Decorators;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Framework.Utilities.Extensions;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Payroll;
using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    /// IUI class that executes bussiness logic against a Pay-liability container
    /// </summary>
    public class PayLiabilitiesContext : UIContextBusinessContainer<IPayLiabilitiesContainer, IPayLiabilitiesContainerService>, IPayLiabilitiesContext
    {
        /// <summary>
        /// Gets the updated id of the pay-liability event.
        /// </summary>
        public int? UpdatedId { get; private set; }

        public PayLiabilitiesContext(IUICompanyFile companyFile)
            : base(companyFile) {}

        public PayLiabilitiesContext(IUIContext context)
            : base(context) {}

        /// <summary>
        /// An empty container has no event rules; they are only injected after a fetch.
        /// </summary>
        protected override IPayLiabilitiesContainer GetEmptyContainer()
        {
            return new PayLiabilitiesContainer();
        }

        /// <summary>
        /// Gets the validation rule from server and inject to the UI validation. 
        /// </summary>
        /// <param name="container">The Pay-liability container</param>
        public void InjectBusinessRules(IPayLiabilitiesContainer container)
        {
            // The event rules come from the container itself, so they are only as current as the
            // last container fetched from the server.
            SetObjectRules(typeof(UIPayLiabilityEvent), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPayLiabilityEvent), container.EventValidationRule));
        }

        /// <summary>
        /// Gets the Saved pay liability id.
        /// </summary>
        public int SavedPayLiabilityId { get; private set; }

        /// <summary>
        /// After validation performed by container... Call for Process The Delegate 
        /// This performed after UI Framework validation performed before post
        /// </summary>
        /// <param name="container"></param>
        /// <param name="validationResults">validation result created after container post. Should be empty</param>
        /// <returns>True if the data is successfully saved. Otherwise false.</returns>
        protected override bool ExecuteProcessContainerWithValidation(IPayLiabilitiesContainer container, List<IValidationResult> validationResults)
        {
            // UpdatedId is overwritten on every call, including with null, so it only reflects the
            // latest processing attempt.
            IEnumerable<IValidationResult> validationResultsFromService;
            int? updatedId;
            var processed = ContainerService.ProcessContainer(container, out validationResultsFromService, out updatedId);
            UpdatedId = updatedId;
            // Service results are added to the caller's list rather than replacing it, keeping any
            // results gathered by earlier UI validation.
            validationResults.AddRange(validationResultsFromService);
            return processed;
        }

        /// <summary>
        /// Gets an edit container object that is populated for a given ID.
        /// </summary>
        /// <param name="id">Event ID</param>
        /// <returns>Pay-Liabilities Container</returns>
        public IPayLiabilitiesContainer GetReversalContainerObjectById(int id)
        {
            var cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(cacheState, id));

            var container = GetContainerObject();
            // Rules are only injected once a container is known to exist; a null fetch becomes a
            // not-found exception instead.
            if (container != null)
            {
                InjectBusinessRules(container);
                return container;
            }

            throw new HuxleyUIException(UIExceptionCode.DbFetchDataNotFoundException);
        }

        /// <summary>
        /// To setup the account properties in container while user enter account in UI
        /// </summary>
        /// <param name="accountId">Account Id </param>
        public IPayLiabilitiesContainer SetupAccountPropertiesById(int accountId)
        {
            // This returns the context's current container with the balance and next event id
            // changed in place. It does not fetch a new container.
            IAccountBalance accountBalance;
            string nextEventId;
            ContainerService.SetupAccountPropertiesById(accountId, out accountBalance, out nextEventId);
            var container = GetContainerObject();
            // GetContainerObject is not null-checked here, so a container must already have been
            // loaded before this is called.
            container.AccountBalance = accountBalance;
            container.NextEventId = nextEventId;
            return container;
        }

        /// <summary>
        /// The count from the service is returned unchanged despite the boolean-sounding name.
        /// </summary>
        public int IsLinesToEventDeleted(IList<int> listOfEmployeePayments)
        {
            return ContainerService.IsLinesToEventDeleted(listOfEmployeePayments);
        }
    }
}
