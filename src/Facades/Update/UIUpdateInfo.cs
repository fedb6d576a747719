/*
 * Copies the text and link of an update notification from an update-service info object into a UI
 * object, once, at construction. Every property has a private setter, so the object is a snapshot:
 * later changes to the source info are not reflected here. Together the properties cover the
 * notification window, its buttons, the more-info link and the download screen.
 */
using AccountRight.UpdateServices;
using VALNEVIK.Huxley.UI.Model.Facades.Base;

namespace VALNEVIK.Huxley.UI.Model.Facades.Update
{
    public class UIUpdateInfo : UIObject, IUIUpdateInfo
    {
        /// <summary>
        /// The source must not be null, because every property is read from it immediately. Values
        /// are copied exactly as they are, including null strings.
        /// </summary>
        public UIUpdateInfo(IUpdateInfo info)
        {
            TitleOfNotificationWindow = info.TitleOfNotificationWindow;
            HeadingOfNotificationWindow = info.HeadingOfNotificationWindow;
            HTMLForNotificationWindowDetail = info.HTMLForNotificationWindowDetail;
            NewVersionDetailText = info.NewVersionDetailText;
            ExistingVersionDetails = info.ExistingVersionDetails;
            UpdateButtonText = info.UpdateButtonText;
            ReminderButtonText = info.ReminderButtonText;
            UpdateButttonDetailText = info.UpdateButttonDetailText;
            DownloadSizeText = info.DownloadSizeText;
            MoreInfoLabelText = info.MoreInfoLabelText;
            MoreInfoURL = info.MoreInfoURL;
            DownloadScreenText = info.DownloadScreenText;
            DownloadScreenCaption = info.DownloadScreenCaption;
            DownloadScreenHeading = info.DownloadScreenHeading;
        }

        /// <summary>
        /// Each name matches the same-named member on the source info, and the constructor maps
        /// them one by one. Adding a property therefore means adding its assignment there as well.
        /// </summary>
        public string TitleOfNotificationWindow { get; private set; }
        public string HeadingOfNotificationWindow { get; private set; }
        public string ExistingVersionDetails { get; private set; }
        public string HTMLForNotificationWindowDetail { get; private set; }
        public string NewVersionDetailText { get; private set; }
        public string UpdateButtonText { get; private set; }
        public string ReminderButtonText { get; private set; }
        public string UpdateButttonDetailText { get; private set; }
        public string DownloadSizeText { get; private set; }
        public string MoreInfoLabelText { get; private set; }
        public string MoreInfoURL { get; private set; }
        public string DownloadScreenText { get; private set; }
        public string DownloadScreenCaption { get; private set; }
        public string DownloadScreenHeading { get; private set; }
    }
}
