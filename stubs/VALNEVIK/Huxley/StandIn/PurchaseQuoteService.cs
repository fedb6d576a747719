// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New lines of a purchase quote by layout, and the tax on a line at its tax code's rate.
    /// </summary>
    public class PurchaseQuoteService : StandInDocumentService<IPurchaseQuote, IPurchaseQuoteItemLine, IPurchaseQuoteLine, IPurchaseQuoteMiscellaneousLine, IPurchaseQuoteProfessionalLine, IPurchaseQuoteFreightLine>,
        IPurchaseQuoteService, IIntPurchaseQuoteService, IPurchaseQuoteServiceLocalTax
    {
        public PurchaseQuoteService(StandInCompanyFile companyFile) : base(companyFile, SetType.PurchaseQuote, false)
        {
        }
    }
}
