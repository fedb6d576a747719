namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The kind of purchase register entry a form is launched with.
    /// </summary>
    public enum PurchaseRegisterTypes
    {
        PurchaseReturnDebit
    }
}
