namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// The buttons an alert offers.
    /// </summary>
    public enum MessageBoxAlertButtons
    {
        RetryCancel
    }
}
