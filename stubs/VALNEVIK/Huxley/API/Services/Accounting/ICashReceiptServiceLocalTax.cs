// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.Accounting
{
    /// <summary>
    /// The cash receipt service that works out tax on this machine.
    /// </summary>
    public interface ICashReceiptServiceLocalTax : ICashReceiptService
    {
    }
}
