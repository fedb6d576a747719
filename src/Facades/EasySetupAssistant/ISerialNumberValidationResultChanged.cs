/*
 * Declares the serial number validation states, with Unknown at 0 as the default, and the handler
 * for changes in that result.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.EasySetupAssistant
{
    public enum SerialNumberValidationResult
    {
        Unknown,
        Pending,
        Valid,
        Invalid
    }

    public delegate void SerialNumberValidationResultChangedEventHandler(SerialNumberValidationResultChangedEventArgs e);
}
