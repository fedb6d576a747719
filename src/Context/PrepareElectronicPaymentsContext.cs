using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Const;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.ObjectStateHashing;
using VALNEVIK.Huxley.API.Services.Banking;
using VALNEVIK.Huxley.ApplicationServices.APIManagers.Interfaces;
using VALNEVIK.Huxley.ApplicationServices.Container;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Const;
using VALNEVIK.Huxley.UI.API.Enums;
using VALNEVIK.Huxley.UI.Framework.Exception;
using VALNEVIK.Huxley.UI.Model.Context.Base;
using VALNEVIK.Huxley.UI.Model.Facades.Event;
using VALNEVIK.Huxley.UI.Model.Facades.EventResult;
using VALNEVIK.Huxley.UI.Model.Facades.Events;
using VALNEVIK.Huxley.UI.Model.Facades.Items;
using VALNEVIK.Huxley.UI.Model.Facades.Line;
using VALNEVIK.Huxley.UI.Model.Facades.Update;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    /// <summary>
    ///     Prepare Electronic Payments context class.
    /// </summary>
    public class PrepareElectronicPaymentsContext :
        UIContextBusinessContainer<IPrepareElectronicPaymentsContainer, IPrepareElectronicPaymentsContainerService>,
        IPrepareElectronicPaymentsContext
    {
        /// <summary>
        /// Context for preparing electronic payments. It keeps the bank file bytes from the last
        /// process run for the caller to read.
        /// </summary>
        public PrepareElectronicPaymentsContext(IUICompanyFile cf) : base(
            cf
        )
        {
        }

        /// <summary>
        /// Holds whatever the last process call wrote to _bankFileBuffer. This is null until a
        /// process call runs, and it is set back to null by the custom bank-file path.
        /// </summary>
        public byte[] BankFileBuffer => _bankFileBuffer;

        protected override IPrepareElectronicPaymentsContainer GetEmptyContainer()
        {
            return new PrepareElectronicPaymentsContainer();
        }

        /// <summary>
        ///     Gets the reversal container object by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        /// <exception cref="HuxleyUIException">
        ///     Container cannot be null.
        /// </exception>
        public IPrepareElectronicPaymentsContainer GetReversalContainerObject(int id)
        {
            // The cache state is taken before the service call. A null container throws instead of
            // being returned.
            var _cacheState = GetCacheState();
            InvokeContainerGet(() => ContainerService.GetReversalCompositeObjectById(_cacheState, id));

            // If container null, fail
            if (GetContainerObject() != null)
                return GetContainerObject();
            throw new HuxleyUIException(UIExceptionCode.UIExceptionContainerNull);
        }

        /// <summary>
        /// Get a new list of lines by a list of line id, paid amount
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public IDictionary<int, ICashPaymentEventElectronicPaymentLine> GetNewLinesBySelectedIds(
                    List<Tuple<ElectronicPaymentTypes, int, int, decimal>> items)
        {
            return ContainerService.GetNewLinesBySelectedIds(items);
        }

        /// <summary>
        /// Store the list of selected line Ids into the selected rows property of UI context attribute
        /// </summary>
        /// <param name="newSelectedIdsString"></param>
        /// <returns></returns>
        public void StoreSelectedRowsToCompanyProperty(string newSelectedIdsString)
        {
            // Saves the selected row ids string through the service. The loaded container is not
            // changed.
            ContainerService.StoreSelectedRowsToCompanyProperty(newSelectedIdsString);
        }

        /// <summary>
        /// Perform online payment process for performing partial and full payment on
        /// PurplePay the online banking service
        /// </summary>
        /// <param name="sessionToken"></param>
        /// <param name="paymentEvent">Payment event</param>
        /// <param name="bankProcessingDate">Bank Processing Date - Date of the payments effect on the bank</param>
        /// <param name="systemProcessingDate">System Processing Date - Date payment has been processed</param>
        /// <returns></returns>
        public PurplePayResponse OnlineProcess(string sessionToken, ICashPaymentEvent paymentEvent, DateTime bankProcessingDate, DateTime systemProcessingDate)
        {
            // Hands the session token and both dates straight to the service. The service's
            // response is returned as it is.
            return ContainerService.OnlineProcess(sessionToken, paymentEvent, bankProcessingDate, systemProcessingDate);
        }

        /// <summary>
        /// Executes the custom process container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="validationResults"></param>
        /// <param name="bankFileBuffer"></param>
        /// <param name="ignoreWarnings"></param>
        /// <returns></returns>
        private bool ExecuteCustomProcessContainer(IPrepareElectronicPaymentsContainer container,
            out IEnumerable<IValidationResult> validationResults, out byte[] bankFileBuffer, bool ignoreWarnings)
        {
            //Get payment bank formats
            var bankFormatOptions = GetPaymentsService().GetBankFormatOptions(container.CashPayment);

            // Taken from the bank format options of the container's CashPayment. This is null if
            // there are no options.
            var firstbankFormat = bankFormatOptions.FirstOrDefault();


            //Check wether any fomats exists that is of type BankingXML, CEMTEXDirectCredit
            if (bankFormatOptions.Any(l => l.Type == BankFileFormats.BankingXml || l.Type == BankFileFormats.CEMTEXDirectCreditPayment) && !string.IsNullOrEmpty(container.FileExtension))
            {
                //Get the Bank format with the exact match
                var bankingXmlFormat = bankFormatOptions.FirstOrDefault(l => l.FileExtension.ToLower() == container.FileExtension.Replace(".", string.Empty).ToLower());
            }

            bankFileBuffer = null;
            validationResults = Enumerable.Empty<IValidationResult>();

            return ContainerService.ProcessContainerCustom(container, ref validationResults, ref bankFileBuffer);
        }
        
        /// <summary>
        ///     Executes the process container with validation.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="validationResults">The validation results.</param>
        /// <returns></returns>
        protected override bool ExecuteProcessContainerWithValidation(
            IPrepareElectronicPaymentsContainer container, List<IValidationResult> validationResults)
        {
            // Filled by the custom output process, or by the service by ref.
            IEnumerable<IValidationResult> validationResult = null;

            //When the IsReversalMode (Void Mode) is false use the custom output process
            if (!container.IsReversalMode && container.SaveBankFile)
            {
                // Passes false for ignoreWarnings. The results are added to the caller's list, and
                // the buffer field is overwritten.
                var result = ExecuteCustomProcessContainer(container, out validationResult, out _bankFileBuffer, false);
                validationResults.AddRange(validationResult);
                return result;
            }

            // The service fills both the results and the buffer by ref; the results are added to
            // the caller's list.
            var processed = ContainerService.ProcessContainerCustom(container, ref validationResult, ref _bankFileBuffer);
            validationResults.AddRange(validationResult);
            return processed;
        }

        /// <summary>
        /// Does the same routing as the validation version, but passes true for ignoreWarnings and
        /// discards any results.
        /// </summary>
        protected override void ExecuteProcessContainer(IPrepareElectronicPaymentsContainer container)
        {
            //When the IsReversalMode (Void Mode) is false use the custom output process
            if (!container.IsReversalMode && container.SaveBankFile)
            {
                IEnumerable<IValidationResult> validationResult;
                ExecuteCustomProcessContainer(container, out validationResult, out _bankFileBuffer, true);
                return;
            }
            // This overload of the service call takes only the buffer.
            ContainerService.ProcessContainerCustom(container, ref _bankFileBuffer);
        }

        /// <summary>
        /// The payments service is created once, on first use, and then reused by this context.
        /// </summary>
        private IPaymentsService GetPaymentsService()
        {
            if (_paymentsService == null)
            {
                _paymentsService = CreateService<IPaymentsService>(false);
            }
            return _paymentsService;
        }

        /// <summary>
        /// Determines whether this instance is new zealand compliance region.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is new zealand compliance region; otherwise, <c>false</c>.
        /// </value>
        public bool IsNzComplianceRegion
        {
            get
            {
                // True only when the product profile's compliance region is NZ.
                return ProductProfile.ComplianceRegion == ComplianceRegion.NZ;
            }
        }
        #region [Variables]
        
        private byte[] _bankFileBuffer;

        private IPaymentsService _paymentsService;

        #endregion


    }
}
