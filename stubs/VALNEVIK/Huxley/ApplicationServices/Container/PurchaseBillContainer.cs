// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class PurchaseBillContainer : PurchaseContainer, IPurchaseBillContainer
    {
        public IEnumerable<IBusinessRuleDescriptor> PurchaseEventRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> PurchaseEventLineBaseRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> PurchaseEventFreightLineRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> CashReceiptEventRules { get; set; }

        public IPurchaseEvent PurchaseEvent { get; set; }
    }
}
