// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ApplyToPurchaseContainer : IApplyToPurchaseContainer
    {
        public ISettlePurchaseReturnEvent SettlePurchaseReturnEvent { get; set; }
        public List<IPurchaseEvent> DiscountPrintList { get; set; }
        public IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; set; }
        public IPurchaseEvent FinanceCharge { get; set; }
    }
}
