/*
 * Two fixed display strings for the invitation choice: always send, or ask each time.
 */
namespace VALNEVIK.Huxley.UI.Model.Facades.FlareOnboarding
{
    public class EsoOptions
    {
        public const string INVITE_ALWAYS = "Always, send every time";
        public const string INVITE_OPTIONAL = "Optional, ask me every time";
    }
}
