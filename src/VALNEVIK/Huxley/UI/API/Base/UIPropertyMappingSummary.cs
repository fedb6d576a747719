using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// One mapping from a wrapper property to a property of a wrapped object: the property name,
    /// the wrapped type and, when the mapping is for one record only, that record's identity.
    /// Two summaries are equal when name, type and identity match.
    /// </summary>
    public class UIPropertyMappingSummary
    {
        public UIPropertyMappingSummary(string propertyName, Type mappedType, int? mappedKey, bool internalMapping = false)
        {
            PropertyName = propertyName;
            MappedType = mappedType;
            MappedKey = mappedKey;
            InternalMapping = internalMapping;
        }

        public string PropertyName { get; }

        public Type MappedType { get; }

        public int? MappedKey { get; }

        /// <summary>
        /// True when the mapping is kept for the wrapper's own use and is not shown as one of its
        /// wrapped objects.
        /// </summary>
        public bool InternalMapping { get; }

        public override bool Equals(object obj)
        {
            var other = obj as UIPropertyMappingSummary;
            return other != null
                && PropertyName == other.PropertyName
                && MappedType == other.MappedType
                && MappedKey == other.MappedKey;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hash = PropertyName?.GetHashCode() ?? 0;
                hash = (hash * 397) ^ (MappedType?.GetHashCode() ?? 0);
                return (hash * 397) ^ MappedKey.GetHashCode();
            }
        }
    }
}
