// Business-layer stand-in.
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
    public class SaleEventService : StandInSaleDocumentService<ISaleEvent, ISaleEventItemLine, ISaleEventLine, ISaleEventMiscellaneousLine, ISaleEventProfessionalLine, ISaleEventTimeBillingLine, ISaleEventFreightLine>,
        IIntSaleEventService, ISaleEventService, ISaleEventServiceLocalTax
    {
        public SaleEventService(StandInCompanyFile companyFile) : base(companyFile, SetType.InvoiceItem)
        {
        }

        public IInvoicePaymentSchedule GetNewPaymentSchedule() => Record.Create<IInvoicePaymentSchedule>();
    }
}
