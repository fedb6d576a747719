// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.ApplicationServices.Container.API;

namespace VALNEVIK.Huxley.ApplicationServices.Container
{
    public class ReceiveItemsContainer : PurchaseContainer, IReceiveItemsContainer
    {
        public IEnumerable<IBusinessRuleDescriptor> PurchaseOrderRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> PurchaseOrderLineBaseRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> PurchaseOrderFreightLineRules { get; set; }

        public IEnumerable<IBusinessRuleDescriptor> CashReceiptEventLineRules { get; set; }

        public IPurchaseOrder PurchaseOrder { get; set; }

        public IReceiveItemEvent ReceiveItemEvent { get; set; }

        public IList<IReceiveItemEventLine> NewReceiveItemEventLines { get; set; }
    }
}
