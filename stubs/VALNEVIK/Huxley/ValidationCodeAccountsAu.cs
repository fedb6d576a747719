// Business-layer stand-in.
namespace VALNEVIK.Huxley
{
    /// <summary>
    /// The business layer's validation codes for Australian accounts findings.
    /// </summary>
    public static class ValidationCodeAccountsAu
    {
        public const API.ValidationCodes NetAmountIsLessThanZeroForChequeGeneration = API.ValidationCodes.NetAmountIsLessThanZeroForChequeGeneration;
        public const API.ValidationCodes NetAmountIsZeroForChequeGeneration = API.ValidationCodes.NetAmountIsZeroForChequeGeneration;
    }
}
