using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// Finds the wrapper types for a business record. Every concrete wrapper type in this assembly
    /// is registered under the business type it wraps; a record matches every wrapper whose
    /// business type it is, the wrappers of its most specific business types first.
    /// </summary>
    public static class UIModel
    {
        private static readonly Lazy<List<KeyValuePair<Type, Type>>> Registrations = new Lazy<List<KeyValuePair<Type, Type>>>(Register);
        private static readonly ConcurrentDictionary<Type, Type[]> TypesByBusinessType = new ConcurrentDictionary<Type, Type[]>();

        /// <summary>
        /// Gets the wrapper types for <paramref name="businessObject"/> (a record or a business type): null for no record, empty
        /// when no wrapper is registered for it.
        /// </summary>
        public static IEnumerable<Type> GetUIModelTypeForBusinessObjectType(object businessObject)
        {
            if (businessObject == null)
                return null;

            return TypesByBusinessType.GetOrAdd(businessObject as Type ?? businessObject.GetType(), FindUIModelTypes);
        }

        /// <summary>
        /// Picks the wrapper type that maps <paramref name="propertyName"/> of
        /// <paramref name="businessObjectType"/>; without one, the first type.
        /// </summary>
        public static Type GetSingleUIModelType(IEnumerable<Type> uiModelTypes, Type businessObjectType, string propertyName)
        {
            if (uiModelTypes == null)
                return null;

            var types = uiModelTypes.ToList();
            if (types.Count <= 1 || string.IsNullOrEmpty(propertyName))
                return types.FirstOrDefault();

            return types.FirstOrDefault(x => UIModelProperty.GetUIModelPropertyNames(x, businessObjectType, propertyName).Any())
                   ?? types.First();
        }

        /// <summary>
        /// Picks the wrapper type named after the screen <paramref name="linkedView"/> shows; without
        /// one, the first type.
        /// </summary>
        public static Type GetSingleUIModelType(IEnumerable<Type> uiModelTypes, UIViewType linkedView)
        {
            if (uiModelTypes == null)
                return null;

            var types = uiModelTypes.ToList();
            if (types.Count <= 1)
                return types.FirstOrDefault();

            var viewName = linkedView.ToString();
            return types.FirstOrDefault(x => viewName.IndexOf(StripPrefix(x.Name), StringComparison.OrdinalIgnoreCase) >= 0)
                   ?? types.First();
        }

        private static string StripPrefix(string typeName)
        {
            return typeName.StartsWith("UI", StringComparison.Ordinal) && typeName.Length > 2 ? typeName.Substring(2) : typeName;
        }

        private static Type[] FindUIModelTypes(Type businessObjectType)
        {
            var matches = Registrations.Value.Where(x => x.Key.IsAssignableFrom(businessObjectType)).ToList();

            // A wrapper for a more specific business type comes before one for a type it derives
            // from, and of the wrappers of one business type a wrapper comes before those derived
            // from it; otherwise the registration order is kept.
            return matches
                .Select((x, index) => new
                {
                    Registration = x,
                    Index = index,
                    Rank = matches.Count(y => y.Key != x.Key && x.Key.IsAssignableFrom(y.Key)),
                    Depth = matches.Count(y => y.Key == x.Key && y.Value != x.Value && y.Value.IsAssignableFrom(x.Value)),
                })
                .OrderBy(x => x.Rank)
                .ThenBy(x => x.Depth)
                .ThenBy(x => x.Index)
                .Select(x => x.Registration.Value)
                .Distinct()
                .ToArray();
        }

        private static List<KeyValuePair<Type, Type>> Register()
        {
            var registrations = new List<KeyValuePair<Type, Type>>();

            Type[] types;
            try
            {
                types = typeof(UIModel).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException ex)
            {
                types = ex.Types.Where(x => x != null).ToArray();
            }

            foreach (var type in types.Where(x => x.IsClass && !x.IsAbstract && !x.ContainsGenericParameters).OrderBy(x => x.FullName, StringComparer.Ordinal))
            {
                var businessObjectType = UIModelProperty.GetBusinessObjectType(type);
                if (businessObjectType != null)
                    registrations.Add(new KeyValuePair<Type, Type>(businessObjectType, type));
            }

            return registrations;
        }
    }
}
