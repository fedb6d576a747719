namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// Which cards a print or e-mail search covers.
    /// </summary>
    public enum CardSearchType
    {
    }
}
