/*
 * Declares what a UI process context offers for IPayBillContainer beyond its base: loading a
 * container by id, as new, or as a reversal; filling several result sets at once through out
 * parameters; and read-only saved ids plus settable event lists that stay on the context between
 * calls.
 */
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Common;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Model.Context
{
    public interface IPayBillContext : IUIContainerProcessContext<IPayBillContainer>
    {
        int? SavedPayBillId { get; }
        string SavedPayBillEventId { get; }

        List<IPurchaseEvent> DiscountPrintList { get; set; }

        IPurchaseEvent FinanceCharge { get; set; }

        IPayBillContainer GetPayBillContainerObjectById(int id, int? accountId);

        IPayBillContainer GetNewPayBillContainerObject(int? accountId);

        IPayBillContainer GetReversalContainerObjectById(int id);

        /// <summary>
        /// Returns nothing directly. Every result, including the summaries and both amounts,
        /// reaches the caller through out parameters, so each must be supplied as an out argument
        /// or a discard.
        /// </summary>
        void InitBaseBusinessEventSummary(bool includeClosedLines, int cardId, bool isReversal, int accountId, out IEnumerable<IBaseBusinessEventSummary> ibaseBusinessEventSummary, out decimal outstandingAmount, out decimal totalAmountDue, out string lastEventIdRead);

        void InjectPayBillLine(bool includeClosedLines, int cardId, out IEnumerable<IPurchaseDiscountSummary> results, out IEnumerable<IPayBillToPurchaseEventLine> iPayBillToPurchaseEventLine, out IEnumerable<IPayBillToPurchaseOrderLine> iPayBillToPurchaseOrderLine);

        bool AutoApplyToPurchaseDebit(int cardId, DateTime dateOccurred);
    }
}
