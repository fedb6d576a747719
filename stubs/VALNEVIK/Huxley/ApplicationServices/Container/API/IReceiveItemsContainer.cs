// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.ApplicationServices.Container.API
{
    public interface IReceiveItemsContainer : IPurchaseContainer
    {
        IEnumerable<IBusinessRuleDescriptor> PurchaseOrderRules { get; }

        IEnumerable<IBusinessRuleDescriptor> PurchaseOrderLineBaseRules { get; }

        IEnumerable<IBusinessRuleDescriptor> PurchaseOrderFreightLineRules { get; }

        IEnumerable<IBusinessRuleDescriptor> CashReceiptEventLineRules { get; }

        IPurchaseOrder PurchaseOrder { get; set; }

        IReceiveItemEvent ReceiveItemEvent { get; set; }

        IList<IReceiveItemEventLine> NewReceiveItemEventLines { get; set; }
    }
}
