// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PayBillContainer : IPayBillContainer
    {
        public IPayBillEvent PayBill { get; set; }
        public List<IPurchaseEvent> DiscountPrintList { get; set; }
        public IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; set; }
        public IPurchaseEvent FinanceCharge { get; set; }
        public IEnumerable<IPurchaseDiscountSummary> PurchaseEventDiscounts { get; set; }
        public IEnumerable<IPurchaseDiscountSummary> PurchaseOrderDiscounts { get; set; }
    }
}
