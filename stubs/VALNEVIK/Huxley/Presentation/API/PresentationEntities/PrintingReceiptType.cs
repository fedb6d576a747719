// Business-layer stand-in.
namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// What a printed receipt is for.
    /// </summary>
    public enum PrintingReceiptType
    {
        CustomerPayment,
    }
}
