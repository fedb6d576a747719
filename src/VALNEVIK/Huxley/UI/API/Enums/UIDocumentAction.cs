namespace VALNEVIK.Huxley.UI.API.Enums
{
    /// <summary>
    /// What is to be done with a transaction's document (its delivery or remittance status), as
    /// shown on screen.
    /// </summary>
    public enum UIDocumentAction
    {
    }
}
