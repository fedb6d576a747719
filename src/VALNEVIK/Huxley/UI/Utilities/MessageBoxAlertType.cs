namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// What kind of alert a message box shows; it decides the icon.
    /// </summary>
    public enum MessageBoxAlertType
    {
        Forbidden
    }
}
