// Business-layer stand-in.
using VALNEVIK.Huxley.API.ValueObjects;
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container.SalesAU
{
    public class ReceivePaymentContainer : IReceivePaymentContainer
    {
        public bool IsApplyToSale { get; set; }

        public IReceivePaymentEvent ReceivePayment { get; set; }

        public IEnumerable<IBusinessEventBase> SettleSaleReturnEventList { get; set; }

        public IEnumerable<IBusinessEventBase> SaleDiscount { get; set; }

        public IBusinessEventBase financeCharge { get; set; }

        public ICardSaleSummary CardSaleSummary { get; set; }

        public IPaymentDetails NewPaymentDetails { get; set; }

        public IDictionary<int, ISaleDiscountSummary> SaleEventDiscountSummaries { get; set; }

        public IDictionary<int, ISaleDiscountSummary> SaleOrderDiscountSummaries { get; set; }
    }
}
