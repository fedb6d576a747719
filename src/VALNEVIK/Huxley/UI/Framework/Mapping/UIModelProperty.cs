using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Mapping
{
    /// <summary>
    /// Reads the property-mapping attributes of a wrapper type and answers which wrapper properties
    /// a wrapped property maps to and the other way round. The attributes of each wrapper type are
    /// read once and kept.
    /// </summary>
    public static class UIModelProperty
    {
        private static readonly ConcurrentDictionary<Type, TypeMappings> MappingsByType = new ConcurrentDictionary<Type, TypeMappings>();
        private static readonly UIPropertyMappingSummary[] NoMappings = new UIPropertyMappingSummary[0];

        /// <summary>
        /// Gets the wrapper properties of <paramref name="uiModelType"/> mapped to
        /// <paramref name="propertyName"/> of an object of <paramref name="mappedType"/>. A mapping
        /// without a type stands for the wrapper's own business object. A mapping with a key matches
        /// only that key, and one without a key only a query without a key.
        /// </summary>
        public static string[] GetUIModelPropertyNames(Type uiModelType, Type mappedType, string propertyName, int? mappedKey = null)
        {
            if (uiModelType == null || propertyName == null)
                return new string[0];

            var mappings = GetMappings(uiModelType);
            var actualType = mappedType ?? mappings.BusinessObjectType;

            var matches = mappings.Entries
                .Where(x => x.Summary.PropertyName == propertyName
                            && x.Summary.MappedKey == mappedKey
                            && IsTypeMatch(x.Summary.MappedType ?? mappings.BusinessObjectType, actualType))
                .ToList();

            // Where one of the wrapper properties mapped to the same wrapped property overwrites the
            // existing mappings, only the overwriting ones are kept.
            return matches
                .GroupBy(x => x.Summary.MappedType)
                .SelectMany(g => g.Any(x => x.IsOverwrite) ? g.Where(x => x.IsOverwrite) : g)
                .Select(x => x.UIPropertyName)
                .Distinct()
                .ToArray();
        }

        /// <summary>
        /// Gets the wrapped properties that the wrapper property <paramref name="uiPropertyName"/> is mapped to.
        /// </summary>
        public static UIPropertyMappingSummary[] GetBusinessObjectPropertyName(Type uiModelType, string uiPropertyName)
        {
            if (uiModelType == null || uiPropertyName == null)
                return NoMappings;

            UIPropertyMappingSummary[] result;
            return GetMappings(uiModelType).ByUIProperty.TryGetValue(uiPropertyName, out result) ? result : NoMappings;
        }

        /// <summary>
        /// Gets the further wrapped properties whose validation depends on the wrapper property
        /// <paramref name="uiPropertyName"/>.
        /// </summary>
        public static UIPropertyMappingSummary[] GetSecondaryValidationPropertyNames(Type uiModelType, string uiPropertyName)
        {
            if (uiModelType == null || uiPropertyName == null)
                return NoMappings;

            UIPropertyMappingSummary[] result;
            return GetMappings(uiModelType).SecondaryByUIProperty.TryGetValue(uiPropertyName, out result) ? result : NoMappings;
        }

        /// <summary>
        /// Gets every mapped wrapper property of <paramref name="uiModelType"/> with its mappings.
        /// </summary>
        public static IDictionary<string, UIPropertyMappingSummary[]> GetUIPropertyMappings(Type uiModelType)
        {
            if (uiModelType == null)
                return new Dictionary<string, UIPropertyMappingSummary[]>();

            return GetMappings(uiModelType).ByUIProperty;
        }

        private static bool IsTypeMatch(Type declaredType, Type actualType)
        {
            if (declaredType == null || actualType == null)
                return false;

            return declaredType == actualType || declaredType.IsAssignableFrom(actualType);
        }

        private static TypeMappings GetMappings(Type uiModelType)
        {
            return MappingsByType.GetOrAdd(uiModelType, BuildMappings);
        }

        private static TypeMappings BuildMappings(Type uiModelType)
        {
            var mappings = new TypeMappings { BusinessObjectType = GetBusinessObjectType(uiModelType) };
            var mappedProperties = new HashSet<string>(GetMostDerivedProperties(uiModelType)
                .SelectMany(GetMappingAttributes)
                .Where(x => x.MappedType == null)
                .Select(x => x.PropertyName));

            foreach (var property in GetMostDerivedProperties(uiModelType))
            {
                var summaries = new List<UIPropertyMappingSummary>();
                foreach (var attribute in GetMappingAttributes(property))
                {
                    // A mapping onto the wrapper's own type is for the wrapper's own use: it is not one
                    // of the objects it wraps.
                    var isInternal = attribute.MappedType != null && attribute.MappedType.IsAssignableFrom(uiModelType);
                    var summary = new UIPropertyMappingSummary(attribute.PropertyName, attribute.MappedType, attribute.MappedKey, isInternal);

                    summaries.Add(summary);
                    mappings.Entries.Add(new MappingEntry
                    {
                        UIPropertyName = property.Name,
                        Summary = summary,
                        IsOverwrite = attribute.IsOverwriteExistingMapping
                    });
                }

                // A property without a mapping of its own stands for the wrapped object's property
                // of the same name, where no other property of the wrapper is mapped to that one.
                if (!summaries.Any() && !mappedProperties.Contains(property.Name) && HasProperty(mappings.BusinessObjectType, property.Name))
                {
                    var summary = new UIPropertyMappingSummary(property.Name, null, null, false);
                    summaries.Add(summary);
                    mappings.Entries.Add(new MappingEntry { UIPropertyName = property.Name, Summary = summary });
                }

                if (summaries.Any())
                    mappings.ByUIProperty[property.Name] = summaries.ToArray();

                var secondary = property.GetCustomAttributes(typeof(SecondaryValidationPropertyMappingAttribute), true)
                    .Cast<SecondaryValidationPropertyMappingAttribute>()
                    .Select(x => new UIPropertyMappingSummary(x.PropertyName, null, null, false))
                    .ToArray();

                if (secondary.Any())
                    mappings.SecondaryByUIProperty[property.Name] = secondary;
            }

            return mappings;
        }

        /// <summary>
        /// Gets the properties of the type, taking only the most derived declaration where a
        /// property is hidden by one of the same name.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetMostDerivedProperties(Type type)
        {
            var seen = new HashSet<string>();
            for (var current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                foreach (var property in current.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (seen.Add(property.Name))
                        yield return property;
                }
            }
        }

        /// <summary>
        /// The mapping attributes of the property; one that hides or overrides a property of a base
        /// type without declaring mappings of its own keeps the mappings of that one.
        /// </summary>
        private static IEnumerable<BusinessEntityPropertyMappingAttribute> GetMappingAttributes(PropertyInfo property)
        {
            for (var current = property.DeclaringType; current != null && current != typeof(object); current = current.BaseType)
            {
                var attributes = current.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(p => p.Name == property.Name)
                    .SelectMany(p => p.GetCustomAttributes(typeof(BusinessEntityPropertyMappingAttribute), false))
                    .Cast<BusinessEntityPropertyMappingAttribute>()
                    .ToList();
                if (attributes.Any())
                    return attributes;
            }
            return Enumerable.Empty<BusinessEntityPropertyMappingAttribute>();
        }

        /// <summary>
        /// Whether the business type or one of the interfaces it extends has the property.
        /// </summary>
        private static bool HasProperty(Type businessObjectType, string name)
        {
            if (businessObjectType == null)
                return false;
            return new[] { businessObjectType }.Concat(businessObjectType.GetInterfaces()).Any(t => t.GetProperty(name) != null);
        }

        /// <summary>
        /// The business type is the generic argument of the last IUIObject`1 the wrapper implements.
        /// </summary>
        internal static Type GetBusinessObjectType(Type uiModelType)
        {
            var marker = uiModelType.GetInterfaces()
                .Where(x => x.IsGenericType && x.GetGenericTypeDefinition().Name == "IUIObject`1")
                .LastOrDefault();

            return marker == null ? null : marker.GetGenericArguments().First();
        }

        private class TypeMappings
        {
            public Type BusinessObjectType;
            public readonly List<MappingEntry> Entries = new List<MappingEntry>();
            public readonly Dictionary<string, UIPropertyMappingSummary[]> ByUIProperty = new Dictionary<string, UIPropertyMappingSummary[]>();
            public readonly Dictionary<string, UIPropertyMappingSummary[]> SecondaryByUIProperty = new Dictionary<string, UIPropertyMappingSummary[]>();
        }

        private class MappingEntry
        {
            public string UIPropertyName;
            public UIPropertyMappingSummary Summary;
            public bool IsOverwrite;
        }
    }
}
