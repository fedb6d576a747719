/*
 * Mirrors the activation settings for confirmation and adds two members for confirming by phone.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.ActivationAndConfirmation
{
    /// <summary>
    /// No explicit values are set, so ConfirmOnline is 0 and a default value reads as
    /// ConfirmOnline.
    /// </summary>
    public enum ConfirmationOptions
    {
        ConfirmOnline,
        ConfirmByPhone,
        ConfirmLater,
        MarkAsReadOnly,
        Cancel
    }

    public enum ConfirmLaterOptions
    {
        None,
        Show,
        DoNotShow
    }

    public interface IConfirmationSettings
    {
        string SerialNumber { get; }
        bool AutomaticConfirmation { get; }
        ConfirmationOptions ConfirmationOption { get; }
        int RemainingDays { get; }
        string Loken { get; }
        string LokenFilePath { get; }
        /// <summary>
        /// Paired with ConfirmationCodeOrDataFileId, which holds either a confirmation code or a
        /// data file id.
        /// </summary>
        bool UseConfirmationCodeWhenConfirmByPhone { get; }
        string ConfirmationCodeOrDataFileId { get; }
    }
}
