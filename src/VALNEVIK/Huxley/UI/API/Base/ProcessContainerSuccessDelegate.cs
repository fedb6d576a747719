using VALNEVIK.Huxley.UI.Framework.EventArgs;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Tells the screen that processing a container finished.
    /// </summary>
    public delegate void ProcessContainerSuccessDelegate(NotificationArgs args);
}
