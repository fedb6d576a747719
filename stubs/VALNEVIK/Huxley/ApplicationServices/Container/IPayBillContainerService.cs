// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Core;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public interface IPayBillContainerService : IObjectContainerBusinessService<IPayBillContainer>
    {
        ICompositeObject<IPayBillContainer> GetNewPayBillContainerObject(IEnumerable<IObjectSetVersion> objectSetVersions, int? accountId);
        ICompositeObject<IPayBillContainer> GetPayBillContainerObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id, int? accountId);
        ICompositeObject<IPayBillContainer> GetReversalCompositeObjectById(IEnumerable<IObjectSetVersion> objectSetVersions, int id);
        bool ProcessContainerPayBill(IPayBillContainer container, out IEnumerable<IValidationResult> validationResults, out IPayBillContainer savedContainer);
        void ProcessContainerPayBill(IPayBillContainer container, out IPayBillContainer savedContainer);
        void InitBaseBusinessEventSummary(bool includeClosedLines, int cardId, bool isReversal, int accountId, out IEnumerable<IBaseBusinessEventSummary> summaries, out decimal outstandingAmount, out decimal totalAmountDue, out string lastEventIdRead);
        void InjectPayBillLine(bool includeClosedLines, int cardId, out IEnumerable<IPurchaseDiscountSummary> results, out IEnumerable<IPayBillToPurchaseEventLine> eventLines, out IEnumerable<IPayBillToPurchaseOrderLine> orderLines);
        bool AutoApplyToPurchaseDebit(int cardId, DateTime dateOccurred);
    }
}
