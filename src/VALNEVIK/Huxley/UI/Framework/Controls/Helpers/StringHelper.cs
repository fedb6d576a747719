namespace VALNEVIK.Huxley.UI.Framework.Controls.Helpers
{
    /// <summary>
    /// String helpers of the screen controls.
    /// </summary>
    public static class StringHelper
    {
    }
}
