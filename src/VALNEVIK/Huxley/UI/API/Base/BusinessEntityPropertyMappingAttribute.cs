using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Maps a wrapper property to a property of a wrapped object. Without a type the property
    /// belongs to the wrapper's own business object; with a type it belongs to the object of that
    /// type the wrapper holds, and with a key to the one record of that type with that identity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class BusinessEntityPropertyMappingAttribute : Attribute
    {
        public BusinessEntityPropertyMappingAttribute(string propertyName)
            : this(null, propertyName)
        {
        }

        public BusinessEntityPropertyMappingAttribute(Type mappedType, string propertyName)
        {
            MappedType = mappedType;
            PropertyName = propertyName;
        }

        public BusinessEntityPropertyMappingAttribute(Type mappedType, string propertyName, int mappedKey)
            : this(mappedType, propertyName)
        {
            MappedKey = mappedKey;
        }

        public BusinessEntityPropertyMappingAttribute(Type mappedType, string propertyName, bool isOverwriteExistingMapping)
            : this(mappedType, propertyName)
        {
            IsOverwriteExistingMapping = isOverwriteExistingMapping;
        }

        public string PropertyName { get; }

        public Type MappedType { get; }

        public int? MappedKey { get; }

        /// <summary>
        /// When set, this mapping replaces the other wrapper properties mapped to the same wrapped
        /// property, so a change there is reported under this property only.
        /// </summary>
        public bool IsOverwriteExistingMapping { get; }
    }
}
