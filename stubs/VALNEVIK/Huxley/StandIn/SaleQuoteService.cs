// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The stand-in service of a sale quote: its lines and their tax as for every sale.
    /// </summary>
    public class SaleQuoteService : StandInSaleDocumentService<ISaleQuote, ISaleQuoteItemLine, ISaleQuoteLine, ISaleQuoteMiscellaneousLine, ISaleQuoteProfessionalLine, ISaleQuoteTimeBillingLine, ISaleQuoteFreightLine>,
        IIntSaleQuoteService, ISaleQuoteService, ISaleQuoteServiceLocalTax
    {
        public SaleQuoteService(StandInCompanyFile companyFile) : base(companyFile, SetType.SaleQuoteItem)
        {
        }
    }
}
