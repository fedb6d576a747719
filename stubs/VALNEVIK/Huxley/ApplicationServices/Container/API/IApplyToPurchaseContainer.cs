// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IApplyToPurchaseContainer : IObjectContainer
    {
        ISettlePurchaseReturnEvent SettlePurchaseReturnEvent { get; set; }
        List<IPurchaseEvent> DiscountPrintList { get; set; }
        IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; }
        IPurchaseEvent FinanceCharge { get; set; }
    }
}
