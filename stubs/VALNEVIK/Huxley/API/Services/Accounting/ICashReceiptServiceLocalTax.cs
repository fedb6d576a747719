// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities;
using System.Collections.Generic;
namespace VALNEVIK.Huxley.API.Services.Accounting
{
    /// <summary>
    /// The cash receipt service that works out tax on this machine.
    /// </summary>
    public interface ICashReceiptServiceLocalTax : ICashReceiptService
    {
        /// <summary>
        /// Works out the tax on the receipt line at lineIndex from its stored amount (tax exclusive).
        /// </summary>
        ICashReceiptEvent SetTaxLocally(ICashReceiptEvent cashReceipt, int lineIndex, ITaxCode taxCode, IDictionary<int, ITaxCode> taxCodes);
        /// <summary>
        /// Works out the tax on the receipt line at lineIndex from the given tax-inclusive amount.
        /// </summary>
        ICashReceiptEvent SetTaxLocally(ICashReceiptEvent cashReceipt, int lineIndex, ITaxCode taxCode, decimal amount, IDictionary<int, ITaxCode> taxCodes);
    }
}
