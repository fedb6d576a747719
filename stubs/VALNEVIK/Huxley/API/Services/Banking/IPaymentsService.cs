// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Base;

namespace VALNEVIK.Huxley.API.Services.Banking
{
    public interface IPaymentsService : IService
    {
        IEnumerable<IBankFormatOption> GetBankFormatOptions(ICashPaymentEvent cashPayment);
    }
}
