// Business-layer stand-in.
using VALNEVIK.Huxley.StandIn;

namespace VALNEVIK.ARLive.Dynamic
{
    /// <summary>
    /// Makes instances of data interfaces that hold what is set on them.
    /// </summary>
    public static class ARLiveDynamicType<T> where T : class
    {
        public static T NewInstance() => Record.Create<T>();
    }
}
