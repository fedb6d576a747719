using System;

namespace VALNEVIK.Huxley.Fundamentals.Attributes
{
    /// <summary>
    /// Marks a property that is left out when the object is serialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DoNotSerializeExplicitAttribute : Attribute
    {
    }
}
