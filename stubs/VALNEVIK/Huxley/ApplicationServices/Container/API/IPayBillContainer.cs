// Business-layer stand-in.
using VALNEVIK.Huxley.Presentation.API.PresentationEntities;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Core.Validation;
using System;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPayBillContainer : IObjectContainer
    {
        IPayBillEvent PayBill { get; set; }
        List<IPurchaseEvent> DiscountPrintList { get; set; }
        IEnumerable<IBusinessRuleDescriptor> EventValidationRule { get; }
        IPurchaseEvent FinanceCharge { get; set; }
        IEnumerable<IPurchaseDiscountSummary> PurchaseEventDiscounts { get; }
        IEnumerable<IPurchaseDiscountSummary> PurchaseOrderDiscounts { get; }
    }
}
