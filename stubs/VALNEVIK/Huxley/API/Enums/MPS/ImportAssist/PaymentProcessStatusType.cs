// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums.MPS.ImportAssist
{
    /// <summary>
    /// Where a payment on a statement is in being processed.
    /// </summary>
    public enum PaymentProcessStatusType
    {
    }
}
