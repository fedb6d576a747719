/*
 * Wraps a SynchronizedCollection in a ReadOnlyCollection under its lock. The wrapper is a view of
 * the live collection, so later adds and removes show through it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VALNEVIK.Huxley.UI.Model.Feature
{
    public static class SynchronizedCollectionExtension
    {
        public static IReadOnlyCollection<T> AsReadOnly<T>(this SynchronizedCollection<T> value)
        {
            lock (value.SyncRoot)
            {
                return new ReadOnlyCollection<T>(value);
            }
        }
    }
}
