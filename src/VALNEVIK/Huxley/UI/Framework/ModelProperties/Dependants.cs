/*
 * Builds, for one type, a reverse index from a property name to the names of the properties marked
 * as depending on it, and a lookup that builds these indexes per type on demand.
 * GetDependantsLookup scans the given assemblies for types derived from a base type and registers
 * a lazy entry for each, so no reflection runs until an entry's Value is first read. The lookup
 * never reports a missing type: reading it adds an entry for any type asked for. Only direct
 * dependants are kept; a dependant of a dependant is not included.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    /// <summary>
    /// The properties of one type that depend on each of its other properties, read from the
    /// <see cref="DependsOnAttribute"/> marks.
    /// </summary>
    public class Dependants
    {
        private static readonly string[] None = new string[0];
        /// <summary>
        /// Example: [DependsOn("First", "Last")] on FullName gives First -&gt; [FullName] and Last
        /// -&gt; [FullName].
        /// </summary>
        private readonly Dictionary<string, List<string>> _dependantsByProperty = new Dictionary<string, List<string>>();

        public Dependants(Type type)
        {
            // DeclaredOnly returns only the properties declared at each level, so the walk up to
            // object is what brings in base-type properties, private ones included.
            for (var current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (var property in current.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // With inherit false each level reads only its own marks; an overridden
                    // property is met again at its base level, so the base's marks still count.
                    foreach (DependsOnAttribute attribute in property.GetCustomAttributes(typeof(DependsOnAttribute), false))
                    {
                        foreach (var source in attribute.PropertyNames.Where(x => !string.IsNullOrEmpty(x)))
                        {
                            List<string> dependants;
                            if (!_dependantsByProperty.TryGetValue(source, out dependants))
                            {
                                dependants = new List<string>();
                                _dependantsByProperty.Add(source, dependants);
                            }

                            // A dependant named twice, by two marks or by an override and its
                            // base, is listed once.
                            if (!dependants.Contains(property.Name))
                                dependants.Add(property.Name);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the properties that directly depend on <paramref name="propertyName"/>.
        /// </summary>
        public IEnumerable<string> GetDependants(string propertyName)
        {
            List<string> dependants;
            // A null name returns the empty result instead of reaching TryGetValue, which throws
            // on a null key.
            if (propertyName != null && _dependantsByProperty.TryGetValue(propertyName, out dependants))
                return dependants;

            return None;
        }

        /// <summary>
        /// Gets the loaded assemblies, other than the one holding this type, that build on it.
        /// </summary>
        public static IEnumerable<Assembly> LoadDependantAssemblies()
        {
            // References are matched by simple name only; version and culture are not compared.
            var ownName = typeof(Dependants).Assembly.GetName().Name;

            // ToList takes a snapshot, so assemblies loaded after this call are not returned.
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(x => !x.IsDynamic && x != typeof(Dependants).Assembly)
                .Where(x => x.GetReferencedAssemblies().Any(r => r.Name == ownName))
                .ToList();
        }

        /// <summary>
        /// Builds the lookup of dependants for every type in <paramref name="assemblies"/> derived
        /// from <paramref name="baseType"/>. A type met later (such as a closed generic type) is
        /// added when first asked for.
        /// </summary>
        public static IDictionary<Type, Lazy<Dependants>> GetDependantsLookup(Type baseType, IEnumerable<Assembly> assemblies)
        {
            var lookup = new DependantsLookup();

            foreach (var assembly in assemblies.Distinct())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    // Types that did load are still registered; the rest are added when first
                    // asked for.
                    types = ex.Types.Where(x => x != null).ToArray();
                }

                // This also matches baseType itself and abstract derived types where the assembly
                // declares them.
                foreach (var type in types.Where(baseType.IsAssignableFrom))
                {
                    lookup.Add(type, CreateLazy(type));
                }
            }

            return lookup;
        }

        private static Lazy<Dependants> CreateLazy(Type type)
        {
            // The Dependants is built on the first read of Value, and the default Lazy mode runs
            // the factory once even when several threads read it together.
            return new Lazy<Dependants>(() => new Dependants(type));
        }

        private class DependantsLookup : IDictionary<Type, Lazy<Dependants>>
        {
            private readonly ConcurrentDictionary<Type, Lazy<Dependants>> _items = new ConcurrentDictionary<Type, Lazy<Dependants>>();

            public Lazy<Dependants> this[Type key]
            {
                // GetOrAdd may call CreateLazy more than once in a race but keeps one result; as
                // CreateLazy only wraps, no discarded Dependants is ever built.
                get { return _items.GetOrAdd(key, CreateLazy); }
                set { _items[key] = value; }
            }

            public ICollection<Type> Keys => _items.Keys;

            public ICollection<Lazy<Dependants>> Values => _items.Values;

            /// <summary>
            /// Counts only the types added so far, including those added by reads.
            /// </summary>
            public int Count => _items.Count;

            public bool IsReadOnly => false;

            /// <summary>
            /// TryAdd keeps the first value for a repeated type instead of throwing.
            /// </summary>
            public void Add(Type key, Lazy<Dependants> value) => _items.TryAdd(key, value);

            public void Add(KeyValuePair<Type, Lazy<Dependants>> item) => Add(item.Key, item.Value);

            public void Clear() => _items.Clear();

            public bool Contains(KeyValuePair<Type, Lazy<Dependants>> item) => ((ICollection<KeyValuePair<Type, Lazy<Dependants>>>)_items).Contains(item);

            /// <summary>
            /// Does not add, so this can be false for a type the indexer would still serve.
            /// </summary>
            public bool ContainsKey(Type key) => _items.ContainsKey(key);

            public void CopyTo(KeyValuePair<Type, Lazy<Dependants>>[] array, int arrayIndex) => ((ICollection<KeyValuePair<Type, Lazy<Dependants>>>)_items).CopyTo(array, arrayIndex);

            public IEnumerator<KeyValuePair<Type, Lazy<Dependants>>> GetEnumerator() => _items.GetEnumerator();

            public bool Remove(Type key)
            {
                Lazy<Dependants> removed;
                return _items.TryRemove(key, out removed);
            }

            public bool Remove(KeyValuePair<Type, Lazy<Dependants>> item) => ((ICollection<KeyValuePair<Type, Lazy<Dependants>>>)_items).Remove(item);

            /// <summary>
            /// Always true: a missing type is added with a fresh lazy entry.
            /// </summary>
            public bool TryGetValue(Type key, out Lazy<Dependants> value)
            {
                value = this[key];
                return true;
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
