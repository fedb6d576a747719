// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Accounting;
using VALNEVIK.Huxley.API.Services.Entities;
using VALNEVIK.Huxley.API.Services.OrderQuote;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// New lines of a purchase event by layout, and the tax on a line at its tax code's rate.
    /// </summary>
    public class PurchaseEventService : StandInDocumentService<IPurchaseEvent, IPurchaseEventItemLine, IPurchaseEventLine, IPurchaseEventMiscellaneousLine, IPurchaseEventProfessionalLine, IPurchaseEventFreightLine>,
        IPurchaseEventService, IIntPurchaseEventService, IPurchaseEventServiceLocalTax
    {
        public PurchaseEventService(StandInCompanyFile companyFile) : base(companyFile, SetType.PurchaseEvent, false)
        {
        }

        /// <summary>
        /// Splits the tax out of the given tax-inclusive amount of the line.
        /// </summary>
        public IPurchaseEvent SetTax(IPurchaseEvent purchaseEvent, int lineIndex, ITaxCode taxCode, decimal amount)
        {
            return SetTaxLocally(purchaseEvent, lineIndex, taxCode, amount, null);
        }
    }
}
