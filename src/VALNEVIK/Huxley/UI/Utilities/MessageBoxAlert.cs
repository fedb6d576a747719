using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Utilities
{
    /// <summary>
    /// Asks the user about a problem the UI model cannot settle on its own.
    /// </summary>
    public static class MessageBoxAlert
    {
        /// <summary>
        /// Shows <paramref name="text"/> under <paramref name="caption"/> and returns the button the
        /// user chose.
        /// </summary>
        public static DialogResult Show(MessageBoxAlertType alertType, string text, string caption, MessageBoxAlertButtons buttons)
        {
            return MessageBox.Show(text, caption, ToButtons(buttons), ToIcon(alertType));
        }

        private static MessageBoxButtons ToButtons(MessageBoxAlertButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxAlertButtons.RetryCancel:
                    return MessageBoxButtons.RetryCancel;
                default:
                    return MessageBoxButtons.OK;
            }
        }

        private static MessageBoxIcon ToIcon(MessageBoxAlertType alertType)
        {
            switch (alertType)
            {
                case MessageBoxAlertType.Forbidden:
                    return MessageBoxIcon.Stop;
                default:
                    return MessageBoxIcon.None;
            }
        }
    }
}
