// Business-layer stand-in.

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A settable Value that leads a mutable amount's record (<see cref="Record"/>), so that its
    /// public Value is this one: Castle otherwise makes IAmount's read-only Value the public one and
    /// IMutableAmount's settable one explicit, which a dynamic caller cannot set.
    /// </summary>
    public interface ISettableValue
    {
        decimal Value { get; set; }
    }
}
