// Business-layer stand-in.
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPrepareElectronicPaymentsContainerService : IObjectContainerBusinessService<IPrepareElectronicPaymentsContainer>
    {
        ICompositeObject<IPrepareElectronicPaymentsContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        /// <summary>
        /// New electronic payment lines for the selected rows (type, id, card id, amount), by id.
        /// </summary>
        IDictionary<int, ICashPaymentEventElectronicPaymentLine> GetNewLinesBySelectedIds(List<Tuple<ElectronicPaymentTypes, int, int, decimal>> items);
        void StoreSelectedRowsToCompanyProperty(string newSelectedIdsString);
        PurplePayResponse OnlineProcess(string sessionToken, ICashPaymentEvent paymentEvent, DateTime bankProcessingDate, DateTime systemProcessingDate);
        bool ProcessContainerCustom(IPrepareElectronicPaymentsContainer container, ref IEnumerable<IValidationResult> validationResults, ref byte[] bankFileBuffer);
        void ProcessContainerCustom(IPrepareElectronicPaymentsContainer container, ref byte[] bankFileBuffer);
    }
}
