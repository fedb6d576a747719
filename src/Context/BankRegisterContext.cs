/*
 * The bank register context loads one composite container holding the helper objects for spend
 * money, receive money, sale and purchase. After every full load it converts the container's four
 * business-rule sets into UI rules for the matching helper types. Saving goes through the base
 * process container, except that RegisterType Purchase or Sale makes the validated save return
 * false early. The account sub-container can be swapped on the held container without reloading
 * the rest. The recurring-template validation and the record counts are direct service calls that
 * leave the held container untouched.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.ApplicationServices.Container.Engines;
using VALNEVIK.Huxley.ApplicationServices.Container.Services;
using VALNEVIK.Huxley.ApplicationServices.Security;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.Services.ML.ARL.StandardReport.Setup;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.API.Resources;
using VALNEVIK.Huxley.UI.Framework.Reporting;
using VALNEVIK.Huxley.UI.Framework.Sorting;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.API.Core.Validation.Bound;
using VALNEVIK.Huxley.ApplicationServices.Banking.Helpers;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.ChangeTracking;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Banking;
using VALNEVIK.Huxley.UI.Model.Facades.Common;
using VALNEVIK.Huxley.UI.Model.Reporting;
using VALNEVIK.Huxley.UI.Framework.Validation.Engines;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public class BankRegisterContext : UIContextProcessContainer<IBankRegisterContainer, IBankRegisterContainerService>, IBankRegisterContext
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BankRegisterContext"/> class.
        /// </summary>
        /// <param name="cf">The CF.</param>
        public BankRegisterContext(UICompanyFile cf)
            : base(cf)
        {
        }
        #endregion

        #region Public Method and Properties
        /// <summary>
        /// Read at save time: Purchase and Sale skip the checking step, so set this before saving.
        /// </summary>
        public BankRegisterType RegisterType { get; set; }

        /// <summary>
        /// Gets the container object.
        /// </summary>
        public new IBankRegisterContainer GetContainerObject()
        {
            // This hides the base GetContainerObject with the new keyword. Calls made through a
            // base-class reference reach the base version and skip both the reload and the rule
            // injection.
            InvokeContainerGet(() => ContainerService.GetCompositeObject(GetCacheState()), false);
            var objectContainer = base.GetContainerObject();
            // The rules are injected after every fetch, so the UI rules always come from the
            // container just loaded.
            InjectBusinessRules(objectContainer);
            return objectContainer;
        }

        /// <summary>
        /// No new container is fetched here. The service builds the account sub-container for the
        /// id, and that sub-container replaces AccountContainer on the container already held,
        /// which is then returned.
        /// </summary>
        public new IBankRegisterContainer UpdateAccountContainerById(int accountId)
        {
            var acctContainer = ContainerService.SetupAccountContainerById(accountId);
            var c = base.GetContainerObject();
            c.AccountContainer = acctContainer;
            return c;
        }

        /// <summary>
        /// This is a pass-through to the service with no cache state, and the held container is not
        /// used. The results list is whatever the service returns.
        /// </summary>
        public IList<IValidationResult> ValidateBankRegisterSpendMoneyRecurringTemplate(ISpendMoneyHelperObject helperObject)
        {
            return ContainerService.ValidateSpendMoneyTemplate(helperObject);
        }

        /// <summary>
        /// This mirrors the spend-money template check, but for receive-money helper objects.
        /// </summary>
        public IList<IValidationResult> ValidateBankRegisterReceiveMoneyRecurringTemplate(IReceiveMoneyHelperObject helperObject)
        {
            return ContainerService.ValidateReceiveMoneyTemplate(helperObject);
        }

        /// <summary>
        /// Each helper type gets the UI form of its own rule set, so the UI helper types must stay
        /// paired with the matching container rule properties.
        /// </summary>
        private void InjectBusinessRules(IBankRegisterContainer container)
        {
            SetObjectRules(typeof(UISpendMoneyHelperObject), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UISpendMoneyHelperObject), container.SpendMoneyHelperRules));
            SetObjectRules(typeof(UIReceiveMoneyHelperObject), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIReceiveMoneyHelperObject), container.ReceiveMoneyHelperRules));
            SetObjectRules(typeof(UISaleHelperObject), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UISaleHelperObject), container.SaleHelperRules));
            SetObjectRules(typeof(UIPurchaseHelperObject), UIRuleConversion.ConvertBusRulesToUIRules(typeof(UIPurchaseHelperObject), container.PurchaseHelperRules));
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Building an empty container calls the overriding GetContainerObject, so it costs a full
        /// service fetch and reinjects the rules. Only the four New*HelperObject references are
        /// then copied onto a fresh BankRegisterContainer.
        /// </summary>
        protected override IBankRegisterContainer GetEmptyContainer()
        {
            var container = GetContainerObject();
            return new BankRegisterContainer
            {
                NewPurchaseHelperObject = container.NewPurchaseHelperObject,
                NewReceiveMoneyHelperObject = container.NewReceiveMoneyHelperObject,
                NewSaleHelperObject = container.NewSaleHelperObject,
                NewSpendMoneyHelperObject = container.NewSpendMoneyHelperObject
            };
        }

        /// <summary>
        /// Purchase and Sale skip the checks and are saved without them.
        /// </summary>
        protected override bool ExecuteProcessContainerWithValidation(IBankRegisterContainer container, List<IValidationResult> validationResults)
        {
            // For Purchase or Sale, this returns false without calling the base method and leaves
            // validationResults as it was. For every other register type, the base validated save
            // runs.
            if (this.RegisterType == BankRegisterType.Purchase || this.RegisterType == BankRegisterType.Sale) return false;
            return base.ExecuteProcessContainerWithValidation(container, validationResults);
        }

        #endregion

        #region CardRecordCount/Transaction Count

        /// <summary>
        /// This method returns the count of credit card records based on the list of GUID.
        /// </summary>
        /// <param name="uids">List of GUID.</param>
        public Dictionary<string, int> GetCount(List<string> uids)
        {
            // The GUID list goes to the service as given, and the service builds the dictionary
            // returned.
            return ContainerService.GetCount(uids);
        }
        #endregion
    }
}
