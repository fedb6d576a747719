using System;

namespace VALNEVIK.Huxley.UI.Framework.ModelProperties
{
    /// <summary>
    /// Marks a property whose value is worked out from the named properties, so a change notice for
    /// any of them is also raised for the marked property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class DependsOnAttribute : Attribute
    {
        public DependsOnAttribute(params string[] propertyNames)
        {
            PropertyNames = propertyNames ?? new string[0];
        }

        public string[] PropertyNames { get; }
    }
}
