// Business-layer stand-in.
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.Presentation.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The supplier's open and closed bills and orders as summaries to pay or settle, new lines of
    /// payments and settlements, and a new print filter.
    /// </summary>
    public class PurchasesPresentationService : StandInService, IPresentationPurchasesService, IPayBillEventService, ISettlePurchaseReturnEventService, IPresentationPrintEmailService
    {
        public PurchasesPresentationService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IPurchaseDiscountSummary> GetPurchaseOpenDiscount(int cardId) => PurchaseSummaries.OpenDiscounts(Data, cardId, false);

        public IEnumerable<IPurchaseDiscountSummary> GetPurchaseOpenDiscount(int cardId, int? categoryId) => GetPurchaseOpenDiscount(cardId);

        /// <summary>
        /// The supplier's bills with nothing left owing.
        /// </summary>
        public IEnumerable<IPurchaseDiscountSummary> GetPurchaseClosedDiscount(int cardId) =>
            PurchaseSummaries.OpenDiscounts(Data, cardId, true).Where(d => d.Status == PurchaseRegisterStatus.Closed).ToList();

        public IEnumerable<IPurchaseDiscountSummary> GetPurchaseClosedDiscount(int cardId, int? categoryId) => GetPurchaseClosedDiscount(cardId);

        public IPurchaseDiscountSummary GetPurchaseEventDiscountById(int purchaseEventId)
        {
            var bill = Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, purchaseEventId);
            return bill == null ? null : PurchaseSummaries.Discount(bill, PurchaseRegisterType.Bill);
        }

        public IPurchaseDiscountSummary GetPurchaseOrderDiscountById(int purchaseOrderId)
        {
            var order = Data.Get<IPurchaseOrder>(SetType.PurchaseOrder, purchaseOrderId);
            return order == null ? null : PurchaseSummaries.Discount(order, PurchaseRegisterType.Order);
        }

        public IPayBillToPurchaseEventLine GetNewEventLine() => PurchaseEvents.NewLine<IPayBillToPurchaseEventLine>();

        public ISettlePurchaseReturnToPurchaseEventLine GetNewPurchaseEventLine() => PurchaseEvents.NewLine<ISettlePurchaseReturnToPurchaseEventLine>();

        public IPurchaseSummaryFilter GetNewPurchaseSummaryFilterDTO() => new PurchaseSummaryFilterDTO { PurchaseStatus = PurchaseStatus.Open, PrintNCopiesOfEach = 1 };
    }
}
