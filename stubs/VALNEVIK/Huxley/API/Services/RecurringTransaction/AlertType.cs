// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Services.RecurringTransaction
{
    /// <summary>
    /// How the user is told about a transaction made from a template.
    /// </summary>
    public enum AlertType
    {
    }
}
