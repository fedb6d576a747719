// Business-layer stand-in.
using System;

namespace VALNEVIK.Huxley.API
{
    /// <summary>
    /// Marks an interface whose implementation is generated at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface)]
    public class DynamicGeneratedAttribute : Attribute
    {
    }
}
