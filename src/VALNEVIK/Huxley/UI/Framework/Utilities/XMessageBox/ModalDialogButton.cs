using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
    /// <summary>
    /// A button of a modal message box and the result it closes the box with.
    /// </summary>
    public class ModalDialogButton
    {
        public string Text { get; set; }

        public DialogResult DialogResult { get; set; }

        public bool IsDefaultButton { get; set; }

        public bool IsCancelButton { get; set; }
    }
}
