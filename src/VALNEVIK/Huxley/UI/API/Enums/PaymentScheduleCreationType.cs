namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// How a payment schedule is built: a deposit and balance, or instalments.
    /// </summary>
    public enum PaymentScheduleCreationType
    {
        Deposit,
        Instalment
    }
}
