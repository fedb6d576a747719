namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Which kind of payment a list of remittance advices is narrowed to.
    /// </summary>
    public enum PaymentTypeFilter
    {
    }
}
