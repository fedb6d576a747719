using System.Collections.Generic;

namespace VALNEVIK.Huxley.Utilities.Extensions
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Adds each item of <paramref name="items"/> to <paramref name="collection"/>, in order.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                collection.Add(item);
            }
        }
    }
}
