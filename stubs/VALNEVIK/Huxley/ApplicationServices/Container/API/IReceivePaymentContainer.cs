// Business-layer stand-in.
using VALNEVIK.Huxley.ApplicationServices.Container.API;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IReceivePaymentContainer : IObjectContainer
    {
        /// <summary>
        /// True when the save applies existing credits to sales instead of recording a payment.
        /// </summary>
        bool IsApplyToSale { get; }

        IReceivePaymentEvent ReceivePayment { get; }

        IEnumerable<IBusinessEventBase> SettleSaleReturnEventList { get; }

        IEnumerable<IBusinessEventBase> SaleDiscount { get; }

        IBusinessEventBase financeCharge { get; }

        ICardSaleSummary CardSaleSummary { get; set; }
        IPaymentDetails NewPaymentDetails { get; }
        IDictionary<int, ISaleDiscountSummary> SaleEventDiscountSummaries { get; }
        IDictionary<int, ISaleDiscountSummary> SaleOrderDiscountSummaries { get; }
    }
}
