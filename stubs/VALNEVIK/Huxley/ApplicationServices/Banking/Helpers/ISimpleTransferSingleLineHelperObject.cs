// Business-layer stand-in.
namespace VALNEVIK.Huxley.ApplicationServices.Banking.Helpers
{
    /// <summary>
    /// A bank register entry with a single allocation line.
    /// </summary>
    public interface ISimpleTransferSingleLineHelperObject
    {
        /// <summary>
        /// The account of the one line; 0 for none.
        /// </summary>
        int LineAccountId { get; set; }
    }
}
