using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
    /// <summary>
    /// A link in a message box paragraph and what clicking it runs.
    /// </summary>
    public class LinkItem
    {
        public string LinkText { get; set; }

        public Action LinkAction { get; set; }
    }
}
