// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New lines of a purchase quote by layout, and the tax on a line at its tax code's rate.
    /// </summary>
    public class PurchaseQuoteService : StandInService, IPurchaseQuoteService, IIntPurchaseQuoteService, IPurchaseQuoteServiceLocalTax
    {
        public PurchaseQuoteService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IPurchaseQuoteItemLine GetNewItemLine() => PurchaseEvents.NewLine<IPurchaseQuoteItemLine>();

        public IPurchaseQuoteLine GetNewLine() => PurchaseEvents.NewLine<IPurchaseQuoteLine>();

        public IPurchaseQuoteMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<IPurchaseQuoteMiscellaneousLine>();

        public IPurchaseQuoteProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<IPurchaseQuoteProfessionalLine>();

        public IPurchaseQuoteFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<IPurchaseQuoteFreightLine>();

        public IPurchaseQuote SetTaxLocally(IPurchaseQuote purchaseQuote, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(purchaseQuote.Lines[lineIndex], taxCode, false, null, purchaseQuote.DateOccurred);
            return purchaseQuote;
        }

        public IPurchaseQuote SetTaxLocally(IPurchaseQuote purchaseQuote, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(purchaseQuote.Lines[lineIndex], taxCode, false, amount, purchaseQuote.DateOccurred);
            return purchaseQuote;
        }
    }
}
