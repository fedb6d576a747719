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
    /// New lines of a sale quote by layout, the stored ones by id, and the tax on a line at its tax
    /// code's rate (collected tax).
    /// </summary>
    public class SaleQuoteService : StandInService, IIntSaleQuoteService, ISaleQuoteService, ISaleQuoteServiceLocalTax
    {
        public SaleQuoteService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public ISaleQuote GetItemById(int id) => Data.Get<ISaleQuote>(SetType.SaleQuoteItem, id);

        public ISaleQuoteItemLine GetNewItemLine() => PurchaseEvents.NewLine<ISaleQuoteItemLine>();

        public ISaleQuoteLine GetNewLine() => PurchaseEvents.NewLine<ISaleQuoteLine>();

        public ISaleQuoteMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<ISaleQuoteMiscellaneousLine>();

        public ISaleQuoteProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<ISaleQuoteProfessionalLine>();

        public ISaleQuoteTimeBillingLine GetNewTimeBillingLine() => PurchaseEvents.NewLine<ISaleQuoteTimeBillingLine>();

        public ISaleQuoteFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<ISaleQuoteFreightLine>();

        /// <summary>
        /// The line's tax worked out on the base price the item names instead of its amount.
        /// </summary>
        public ISaleQuote SetTaxBasePrice(ISaleQuote sale, int lineIndex, ITaxCode taxCode, decimal taxBasePrice)
        {
            BankingTax.SetTaxOnBasePrice(sale.Lines[lineIndex], taxCode, true, taxBasePrice, sale.DateOccurred);
            return sale;
        }

        public ISaleQuote SetTaxLocally(ISaleQuote sale, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(sale.Lines[lineIndex], taxCode, true, null, sale.DateOccurred);
            return sale;
        }

        public ISaleQuote SetTaxLocally(ISaleQuote sale, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(sale.Lines[lineIndex], taxCode, true, amount, sale.DateOccurred);
            return sale;
        }
    }
}
