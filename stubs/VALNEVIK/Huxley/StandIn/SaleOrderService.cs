// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New lines of a sale order by layout, the stored ones by id, and the tax on a line at its tax
    /// code's rate (collected tax).
    /// </summary>
    public class SaleOrderService : StandInSaleDocumentService<ISaleOrder, ISaleOrderItemLine, ISaleOrderLine, ISaleOrderMiscellaneousLine, ISaleOrderProfessionalLine, ISaleOrderTimeBillingLine, ISaleOrderFreightLine>,
        IIntSaleOrderService, ISaleOrderService, ISaleOrderServiceLocalTax
    {
        public SaleOrderService(StandInCompanyFile companyFile) : base(companyFile, SetType.SaleOrderItem)
        {
        }
    }
}
