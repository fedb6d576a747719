/*
 * Declares callbacks for in-tray and document notifications: a receiver for linked, unlinked or
 * refresh-list events with their details, an unlink action that reports success as a bool, an
 * argument-free attachment notification, and a receiver for new document states.
 */
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.UI.Model.Facades.InTray
{
    public enum InTrayNotificationType { DocumentLinked, DocumentUnlinked, RefreshList }
    public interface IReceiveInTrayNotification
    {
        void ReceiveInTrayNotification(InTrayNotificationType type, VALNEVIK.Huxley.UI.Model.Facades.Common.InTrayNotification details);
        /// <summary>
        /// Hands the receiver a parameterless callback it can invoke to signal a thumbnail update.
        /// </summary>
        void SetThumbnailNotifier(System.Action fnNotify);
    }
    public interface IDoInTrayUnlink
    {
        bool DoUnlink(VALNEVIK.Huxley.API.Entities.ILinkedDocument document);
    }
    public interface IReceiveAttachmentNotification
    {
        void ReceiveAttachmentNotification();
    }
    public interface IReceiveDocumentStateNotification
    {
        void ReceiveDocumentStateNotification(NewDocumentState state);
    }
}
