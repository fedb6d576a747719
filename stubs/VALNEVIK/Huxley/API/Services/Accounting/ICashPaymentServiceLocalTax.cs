// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface ICashPaymentServiceLocalTax : ICashPaymentService
    {
        /// <summary>
        /// Works out the tax on the payment line at lineIndex from its stored amount (tax exclusive).
        /// </summary>
        ICashPaymentEvent SetTaxLocally(ICashPaymentEvent cashPayment, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes);
        /// <summary>
        /// Works out the tax on the payment line at lineIndex from the given tax-inclusive amount.
        /// </summary>
        ICashPaymentEvent SetTaxLocally(ICashPaymentEvent cashPayment, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes);
    }
}
