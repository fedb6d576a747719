// Business-layer stand-in.

namespace VALNEVIK.Huxley.API.Entities
{
    /// <summary>
    /// Whether a schedule ends on a date or after a number of times.
    /// </summary>
    public enum RepetitionType
    {
    }
}
