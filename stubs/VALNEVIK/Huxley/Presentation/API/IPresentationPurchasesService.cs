// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API
{
    public interface IPresentationPurchasesService : IServiceBase
    {
        IEnumerable<IPurchaseDiscountSummary> GetPurchaseClosedDiscount(int cardId);
        IEnumerable<IPurchaseDiscountSummary> GetPurchaseOpenDiscount(int cardId, int? categoryId);
        IPurchaseDiscountSummary GetPurchaseEventDiscountById(int purchaseEventId);
        IPurchaseDiscountSummary GetPurchaseOrderDiscountById(int purchaseOrderId);

        IEnumerable<IPurchaseDiscountSummary> GetPurchaseClosedDiscount(int cardId, int? categoryId);
        IEnumerable<IPurchaseDiscountSummary> GetPurchaseOpenDiscount(int cardId);
    }
}
