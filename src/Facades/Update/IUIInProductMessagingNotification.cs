/*
 * Declares the title and link shown in an in-product message notification window.
 */
using System;

namespace VALNEVIK.Huxley.UI.Model.Facades.Update
{
    public interface IUIInProductMessagingNotification
    {
        // UI Properties.
        String TitleNotificationWindow { get; }
        Uri HyperlinkUrl { get; }
    }
}
