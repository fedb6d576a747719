using System;

namespace VALNEVIK.Huxley.UI.Framework.Attributes
{
    /// <summary>
    /// Marks a wrapper property as an amount in the transaction's currency, kept by the named
    /// property of the wrapped object (of the given type, or the wrapper's own business object).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class MultiCurrencyAmountMappingAttribute : Attribute
    {
        public MultiCurrencyAmountMappingAttribute(string propertyName)
            : this(null, propertyName)
        {
        }

        public MultiCurrencyAmountMappingAttribute(Type mappedType, string propertyName)
        {
            MappedType = mappedType;
            PropertyName = propertyName;
        }

        public Type MappedType { get; }

        public string PropertyName { get; }
    }
}
