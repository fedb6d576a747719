// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.RecurringTransaction
{
    /// <summary>
    /// What was done with a recurring template when its transaction was made.
    /// </summary>
    public enum ActionTemplateType
    {
    }
}
