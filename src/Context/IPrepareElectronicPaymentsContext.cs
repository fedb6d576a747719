/*
 * Extends the IPrepareElectronicPaymentsContainer business context with a read-only region flag
 * and byte buffer, a reversal loader, and a builder of new lines from selected items. It also
 * offers a way to store a selection string and an online processing call that takes a session
 * token, a payment event and two processing dates.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPrepareElectronicPaymentsContext : IUIContainerBusinessContext<IPrepareElectronicPaymentsContainer>
    {
        bool IsNzComplianceRegion { get; }

        byte[] BankFileBuffer { get; }

        IPrepareElectronicPaymentsContainer GetReversalContainerObject(int id);

        /// <summary>
        /// Each tuple carries a payment type, two ints and a decimal. The lines come back in a
        /// dictionary keyed by int, so duplicate keys cannot appear in the result.
        /// </summary>
        IDictionary<int, ICashPaymentEventElectronicPaymentLine> GetNewLinesBySelectedIds(List<Tuple<ElectronicPaymentTypes, int, int, decimal>> items);

        void StoreSelectedRowsToCompanyProperty(string newSelectedIdsString);

        PurplePayResponse OnlineProcess(string sessionToken, ICashPaymentEvent paymentEvent, DateTime bankProcessingDate, DateTime systemProcessingDate);
    }
}
