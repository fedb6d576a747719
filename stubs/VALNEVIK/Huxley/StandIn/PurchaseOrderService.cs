// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New lines of a purchase order by layout, and the tax on a line at its tax code's rate.
    /// </summary>
    public class PurchaseOrderService : StandInService, IPurchaseOrderService, IIntPurchaseOrderService, IPurchaseOrderServiceLocalTax
    {
        public PurchaseOrderService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IPurchaseOrder GetItemById(int id) => Data.Get<IPurchaseOrder>(SetType.PurchaseOrder, id);

        public IPurchaseOrderItemLine GetNewItemLine() => PurchaseEvents.NewLine<IPurchaseOrderItemLine>();

        public IPurchaseOrderLine GetNewLine() => PurchaseEvents.NewLine<IPurchaseOrderLine>();

        public IPurchaseOrderMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<IPurchaseOrderMiscellaneousLine>();

        public IPurchaseOrderProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<IPurchaseOrderProfessionalLine>();

        public IPurchaseOrderFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<IPurchaseOrderFreightLine>();

        public IPurchaseOrder SetTaxLocally(IPurchaseOrder purchaseOrder, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(purchaseOrder.Lines[lineIndex], taxCode, false, null, purchaseOrder.DateOccurred);
            return purchaseOrder;
        }

        public IPurchaseOrder SetTaxLocally(IPurchaseOrder purchaseOrder, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(purchaseOrder.Lines[lineIndex], taxCode, false, amount, purchaseOrder.DateOccurred);
            return purchaseOrder;
        }
    }
}
