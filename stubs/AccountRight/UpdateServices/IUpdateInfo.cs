// Business-layer stand-in.
namespace AccountRight.UpdateServices
{
    /// <summary>
    /// What the update service says about a newer version of the program.
    /// </summary>
    public interface IUpdateInfo
    {
        string TitleOfNotificationWindow { get; }
        
        string HeadingOfNotificationWindow { get; }
        
        string HTMLForNotificationWindowDetail { get; }
        
        string NewVersionDetailText { get; }
        
        string ExistingVersionDetails { get; }
        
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
