// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Enums
{
    /// <summary>
    /// Which document a split payments option was offered on.
    /// </summary>
    public enum SplitPaymentsFakeDoorTestingEventType
    {
        None,
    }
}
