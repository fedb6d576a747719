using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Framework.Attributes
{
    /// <summary>
    /// Maps a wrapper property that is an amount in the transaction's currency to the named
    /// property of the wrapped object (of the given type, or the wrapper's own business object).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class MultiCurrencyAmountMappingAttribute : BusinessEntityPropertyMappingAttribute
    {
        public MultiCurrencyAmountMappingAttribute(string propertyName)
            : base(propertyName)
        {
        }

        public MultiCurrencyAmountMappingAttribute(Type mappedType, string propertyName)
            : base(mappedType, propertyName)
        {
        }
    }
}
