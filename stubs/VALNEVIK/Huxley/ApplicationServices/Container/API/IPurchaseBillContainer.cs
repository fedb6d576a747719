// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IPurchaseBillContainer : IPurchaseContainer
    {
        IEnumerable<IBusinessRuleDescriptor> PurchaseEventRules { get; }

        IEnumerable<IBusinessRuleDescriptor> PurchaseEventLineBaseRules { get; }

        IEnumerable<IBusinessRuleDescriptor> PurchaseEventFreightLineRules { get; }

        IEnumerable<IBusinessRuleDescriptor> CashReceiptEventRules { get; }

        IPurchaseEvent PurchaseEvent { get; set; }
    }
}
