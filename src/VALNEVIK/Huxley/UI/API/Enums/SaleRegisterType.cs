namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// The kind of sale register entry a form is launched with.
    /// </summary>
    public enum SaleRegisterType
    {
        SaleReturnCredit
    }
}
