// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.Presentation.API
{
    public interface IPresentationSalesService : IServiceBase
    {
        ICardSaleSummary GetCardSaleSummary(int cardId);
        IEnumerable<ISaleDiscountSummary> GetSaleClosedDiscount(int cardId);
        IEnumerable<ISaleDiscountSummary> GetSaleClosedDiscount(int cardId, int? categoryId);
        ISaleDiscountSummary GetSaleEventDiscountById(int saleEventId);
        IEnumerable<ISaleDiscountSummary> GetSaleOpenDiscount(int cardId);
        ISaleDiscountSummary GetSaleOrderDiscountById(int saleOrderId);

        IEnumerable<ISaleDiscountSummary> GetSaleOpenDiscount(int cardId, int? categoryId);
    }
}
