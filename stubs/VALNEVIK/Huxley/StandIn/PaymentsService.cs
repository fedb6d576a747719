// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Banking;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The bank file formats a payment can be saved in; the stand-in's banks take none.
    /// </summary>
    public class PaymentsService : StandInService, IPaymentsService
    {
        public PaymentsService(StandInCompanyFile companyFile) : base(companyFile)
        {
        }

        public IEnumerable<IBankFormatOption> GetBankFormatOptions(ICashPaymentEvent cashPayment)
        {
            return new List<IBankFormatOption>();
        }
    }
}
