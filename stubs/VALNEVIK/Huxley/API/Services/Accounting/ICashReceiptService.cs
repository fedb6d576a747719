// Business-layer stand-in.
using VALNEVIK.Huxley.API.Entities.Lines;
using VALNEVIK.Huxley.API.Services.Core;
using VALNEVIK.Huxley.API.ValueObjects;

namespace VALNEVIK.Huxley.API.Services.Accounting
{
    public interface ICashReceiptService : IServiceBase, IValidator
    {
        /// <summary>
        /// New empty payment details for a receipt.
        /// </summary>
        IPaymentDetails GetNewPaymentDetails();
        /// <summary>
        /// A new empty line for a receipt.
        /// </summary>
        ICashReceiptEventLine GetNewLine();
    }
}
