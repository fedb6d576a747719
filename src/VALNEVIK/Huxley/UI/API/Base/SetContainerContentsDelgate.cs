using VALNEVIK.Huxley.UI.Framework.EventArgs;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Asks the screen to put its input into the fresh container before it is processed.
    /// </summary>
    public delegate void SetContainerContentsDelgate(SetContainerContentsArgs args);
}
