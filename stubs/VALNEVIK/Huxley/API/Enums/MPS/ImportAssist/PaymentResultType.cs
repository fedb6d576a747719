// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums.MPS.ImportAssist
{
    /// <summary>
    /// How a payment on a statement came out.
    /// </summary>
    public enum PaymentResultType
    {
    }
}
