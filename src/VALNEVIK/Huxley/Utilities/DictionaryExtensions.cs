using System.Collections.Generic;

namespace VALNEVIK.Huxley.Utilities
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Copies each entry of <paramref name="source"/> into <paramref name="target"/>; an entry
        /// whose key is already there replaces the value.
        /// </summary>
        public static void AddRange<TKey, TValue>(this IDictionary<TKey, TValue> target, IEnumerable<KeyValuePair<TKey, TValue>> source)
        {
            foreach (var pair in source)
            {
                target[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// The value stored under <paramref name="key"/>, or the type's default when there is none.
        /// </summary>
        public static TValue GetValueElseDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>
        /// The value stored under <paramref name="key"/>, or a new one when there is none. The new
        /// value is not added to the dictionary.
        /// </summary>
        public static TValue GetValueOrNew<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
            where TValue : new()
        {
            TValue value;
            return dictionary.TryGetValue(key, out value) ? value : new TValue();
        }
    }
}
