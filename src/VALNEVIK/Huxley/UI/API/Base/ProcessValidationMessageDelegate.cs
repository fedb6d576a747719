using VALNEVIK.Huxley.UI.Framework.EventArgs;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Hands validation messages raised while processing a container to the screen, which
    /// decides whether to proceed.
    /// </summary>
    public delegate void ProcessValidationMessageDelegate(UIProcessValidationMessageArgs args);
}
