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
    /// New lines of a sale event by layout, the stored ones by id, and the tax on a line at its tax
    /// code's rate (collected tax).
    /// </summary>
    public class SaleEventService : StandInService, IIntSaleEventService, ISaleEventService, ISaleEventServiceLocalTax
    {
        public SaleEventService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ISaleEvent GetItemById(int id) => Data.Get<ISaleEvent>(SetType.InvoiceItem, id);

        public ISaleEventItemLine GetNewItemLine() => PurchaseEvents.NewLine<ISaleEventItemLine>();

        public ISaleEventLine GetNewLine() => PurchaseEvents.NewLine<ISaleEventLine>();

        public ISaleEventMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<ISaleEventMiscellaneousLine>();

        public ISaleEventProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<ISaleEventProfessionalLine>();

        public ISaleEventTimeBillingLine GetNewTimeBillingLine() => PurchaseEvents.NewLine<ISaleEventTimeBillingLine>();

        public IInvoicePaymentSchedule GetNewPaymentSchedule() => Record.Create<IInvoicePaymentSchedule>();

        public ISaleEventFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<ISaleEventFreightLine>();

        /// <summary>
        /// The line's tax worked out on the base price the item names instead of its amount.
        /// </summary>
        public ISaleEvent SetTaxBasePrice(ISaleEvent sale, int lineIndex, ITaxCode taxCode, decimal taxBasePrice)
        {
            BankingTax.SetTaxOnBasePrice(sale.Lines[lineIndex], taxCode, true, taxBasePrice, sale.DateOccurred);
            return sale;
        }

        public ISaleEvent SetTaxLocally(ISaleEvent sale, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(sale.Lines[lineIndex], taxCode, true, null, sale.DateOccurred);
            return sale;
        }

        public ISaleEvent SetTaxLocally(ISaleEvent sale, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(sale.Lines[lineIndex], taxCode, true, amount, sale.DateOccurred);
            return sale;
        }
    }
}
