using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.Huxley.Utilities
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// Runs <paramref name="action"/> on each item in turn; a null sequence does nothing.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            if (items == null)
                return;

            foreach (var item in items)
            {
                action(item);
            }
        }

        /// <summary>
        /// True when the sequence holds no item; a null sequence counts as empty.
        /// </summary>
        public static bool IsEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        /// <summary>
        /// The items as a list; a null sequence gives an empty list.
        /// </summary>
        public static List<T> ToListWithCheck<T>(this IEnumerable<T> items)
        {
            return items == null ? new List<T>() : items.ToList();
        }
    }
}
