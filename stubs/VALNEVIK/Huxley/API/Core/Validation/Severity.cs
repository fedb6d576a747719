// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Core.Validation
{
    public enum Severity
    {
        None,
        Warning,
        Error,
        Information,
        PromptUser,
        Blocking,
        Warn = Warning,
        Notification,
        Valid,
        Info,
        Medium = Warning,
        High = Error,
        FatalError = Blocking,
    }
}
