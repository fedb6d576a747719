// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums
{
    /// <summary>
    /// The kinds of sales whose numbers run in a sequence of their own.
    /// </summary>
    public enum IdentifierSequenceEventType
    {
        Sale,
        Order,
        Quote,
    }
}
