// Business-layer stand-in.
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Services.Core;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface IPurchaseQuoteServiceLocalTax : IServiceBase
    {
        /// <summary>
        /// Works out the tax of one line (by its index) on the stored net amount and returns the
        /// purchaseQuote with the line's tax set.
        /// </summary>
        IPurchaseQuote SetTaxLocally(IPurchaseQuote purchaseQuote, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes);

        /// <summary>
        /// As above, splitting the given gross amount of the line.
        /// </summary>
        IPurchaseQuote SetTaxLocally(IPurchaseQuote purchaseQuote, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes);
    }
}
