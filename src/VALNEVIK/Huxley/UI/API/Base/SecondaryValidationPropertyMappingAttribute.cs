using System;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Names a further property of the wrapper's business object whose validation depends on the
    /// marked wrapper property, so a change to one revalidates and re-raises the other.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class SecondaryValidationPropertyMappingAttribute : Attribute
    {
        public SecondaryValidationPropertyMappingAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; }
    }
}
