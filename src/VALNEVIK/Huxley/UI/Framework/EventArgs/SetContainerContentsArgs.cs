using System.Collections.Generic;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.EventArgs
{
    /// <summary>
    /// Hands the fresh container to the screen, which puts its input into it. Problems found while
    /// doing so are added to <see cref="ValidationResults"/>.
    /// </summary>
    public class SetContainerContentsArgs : System.EventArgs
    {
        public SetContainerContentsArgs(object container)
        {
            Container = container;
            ValidationResults = new List<IUIValidationResult>();
        }

        public object Container { get; }

        public List<IUIValidationResult> ValidationResults { get; }
    }
}
