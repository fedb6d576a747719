// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Core;
using System.Collections.Generic;
using System;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    /// <summary>
    /// The customer a receive payment is for, loaded with the container.
    /// </summary>
    public interface ICardSaleSummary
    {
        ICard Card { get; }
        IEnumerable<IReceivePaymentToSaleEventLine> NewReceivePaymentToSaleEventLines { get; }
        IEnumerable<IReceivePaymentToSaleOrderLine> NewReceivePaymentToSaleOrderLines { get; }
        IEnumerable<ISaleDiscountSummary> SaleClosedDiscountsSummary { get; }
        IEnumerable<ISaleDiscountSummary> SaleOpenDiscountsSummary { get; }
    }
}
