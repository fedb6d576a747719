namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Data fetched from outside services and cached for a while.
    /// </summary>
    public enum ExternalServicesDataType
    {
        InvoiceControls,
        OnlinePaymentStatus
    }
}
