/*
 * Declares the read-only text an update notification needs: window title and heading, version
 * details, HTML detail, button labels and their detail, download size, a more-info label and URL,
 * and the download screen's text, caption and heading.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.Update
{
    public interface IUIUpdateInfo
    {
        string TitleOfNotificationWindow { get; }
        string HeadingOfNotificationWindow { get; }
        string ExistingVersionDetails { get; }
        string HTMLForNotificationWindowDetail { get; }
        string NewVersionDetailText { get; }
        string UpdateButtonText { get; }
        string ReminderButtonText { get; }
        string UpdateButttonDetailText { get; }
        string DownloadSizeText { get; }
        string MoreInfoLabelText { get; }
        string MoreInfoURL { get; }
        string DownloadScreenText { get; }
        string DownloadScreenCaption { get; }
        string DownloadScreenHeading { get; }
    }
}
