/*
 * Declares the activation choices, the show options for activating later, and the read-only
 * settings that describe an activation.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    /// <summary>
    /// No explicit values are set, so ActivateOnline is 0 and Cancel is 4.
    /// </summary>
    public enum ActivationOptions
    {
        ActivateOnline,
        ActivateByPhone,
        ActivateLater,
        MarkAsReadOnly,
        Cancel
    }

    public enum ActivateLaterOptions
    {
        None,
        Show,
        DoNotShow
    }

    public interface IActivationSettings
    {
        string SerialNumber { get; }
        bool AutomaticConfirmation { get; }
        ActivationOptions ActivationOption { get; }
        int RemainingDays { get; }
        string Loken { get; }
        string LokenFilePath { get; }
    }
}
