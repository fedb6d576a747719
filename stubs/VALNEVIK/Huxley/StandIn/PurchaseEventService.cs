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
    /// New lines of a purchase event by layout, and the tax on a line at its tax code's rate.
    /// </summary>
    public class PurchaseEventService : StandInService, IPurchaseEventService, IIntPurchaseEventService, IPurchaseEventServiceLocalTax
    {
        public PurchaseEventService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IPurchaseEvent GetItemById(int id) => Data.Get<IPurchaseEvent>(SetType.PurchaseEvent, id);

        public IPurchaseEventItemLine GetNewItemLine() => PurchaseEvents.NewLine<IPurchaseEventItemLine>();

        public IPurchaseEventLine GetNewLine() => PurchaseEvents.NewLine<IPurchaseEventLine>();

        public IPurchaseEventMiscellaneousLine GetNewMiscellaneousLine() => PurchaseEvents.NewLine<IPurchaseEventMiscellaneousLine>();

        public IPurchaseEventProfessionalLine GetNewProfessionalLine() => PurchaseEvents.NewLine<IPurchaseEventProfessionalLine>();

        public IPurchaseEventFreightLine GetNewFreightLine() => PurchaseEvents.NewLine<IPurchaseEventFreightLine>();

        public IPurchaseEvent SetTaxLocally(IPurchaseEvent purchaseEvent, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(purchaseEvent.Lines[lineIndex], taxCode, false, null, purchaseEvent.DateOccurred);
            return purchaseEvent;
        }

        /// <summary>
        /// Splits the tax out of the given tax-inclusive amount of the line.
        /// </summary>
        public IPurchaseEvent SetTax(IPurchaseEvent purchaseEvent, int lineIndex, ITaxCode taxCode, decimal amount)
        {
            BankingTax.SetTax(purchaseEvent.Lines[lineIndex], taxCode, false, amount, purchaseEvent.DateOccurred);
            return purchaseEvent;
        }

        public IPurchaseEvent SetTaxLocally(IPurchaseEvent purchaseEvent, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes)
        {
            BankingTax.SetTax(purchaseEvent.Lines[lineIndex], taxCode, false, amount, purchaseEvent.DateOccurred);
            return purchaseEvent;
        }
    }
}
