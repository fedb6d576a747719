// Business-layer stand-in.
namespace VALNEVIK.Huxley.API.Security.Licensing
{
    public static class ReadOnlyStatusExtensions
    {
        /// <summary>
        /// True when any read-only reason is set.
        /// </summary>
        public static bool IsReadOnly(this ReadOnlyStatus status)
        {
            return status != ReadOnlyStatus.None;
        }
    }
}
