// Business-layer stand-in.
using System.Collections.Generic;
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
    public class SaleOrderService : StandInService, IIntSaleOrderService, ISaleOrderService, ISaleOrderServiceLocalTax
    {
        public SaleOrderService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ISaleOrder GetItemById(int id) => Data.Get<ISaleOrder>(SetType.SaleOrderItem, id);

        public ISaleOrderItemLine GetNewItemLine() => PurchaseEvents.NewLine<ISaleOrderItemLine>();

        public ISaleOrderLine GetNewLine() => PurchaseEvents.NewLine<ISaleOrderLine>();

        public ISaleOrderMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<ISaleOrderMiscellaneousLine>();

        public ISaleOrderProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<ISaleOrderProfessionalLine>();

        public ISaleOrderTimeBillingLine GetNewTimeBillingLine() => PurchaseEvents.NewLine<ISaleOrderTimeBillingLine>();

        public ISaleOrderFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<ISaleOrderFreightLine>();

        /// <summary>
        /// The line's tax worked out on the base price the item names instead of its amount.
        /// </summary>
        public ISaleOrder SetTaxBasePrice(ISaleOrder sale, int lineIndex, ITaxCode taxCode, decimal taxBasePrice)
        {
            BankingTax.SetTaxOnBasePrice(sale.Lines[lineIndex], taxCode, true, taxBasePrice, sale.DateOccurred);
            return sale;
        }

        public ISaleOrder SetTaxLocally(ISaleOrder sale, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(sale.Lines[lineIndex], taxCode, true, null, sale.DateOccurred);
            return sale;
        }

        public ISaleOrder SetTaxLocally(ISaleOrder sale, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(sale.Lines[lineIndex], taxCode, true, amount, sale.DateOccurred);
            return sale;
        }
    }
}
