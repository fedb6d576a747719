using System.Collections.Generic;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.XMessageBox
{
    /// <summary>
    /// One paragraph of a message box body, with the links shown in it.
    /// </summary>
    public class BodyItem
    {
        public string Paragraph { get; set; }

        public List<LinkItem> Links { get; set; }
    }
}
