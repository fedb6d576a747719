using System.Linq;
using System.Reflection;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Copies the values of an interface's properties from any object that has properties of the
    /// same names onto an object implementing the interface.
    /// </summary>
    public static class InterfaceCopy
    {
        /// <summary>
        /// Sets each writable property of T on target to the source's property of the same name
        /// (when the source has one of a fitting type) and returns target.
        /// </summary>
        public static T Copy<T>(object source, T target) where T : class
        {
            if (source == null || target == null)
            {
                return target;
            }
            var interfaces = new[] { typeof(T) }.Concat(typeof(T).GetInterfaces());
            foreach (var property in interfaces.SelectMany(i => i.GetProperties()))
            {
                var from = source.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (from == null || !from.CanRead || from.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                var value = from.GetValue(source);
                var to = target.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                var setter = to != null && to.CanWrite ? to : (property.CanWrite ? property : null);
                if (setter != null && (value == null ? !setter.PropertyType.IsValueType || System.Nullable.GetUnderlyingType(setter.PropertyType) != null : setter.PropertyType.IsInstanceOfType(value)))
                {
                    setter.SetValue(target, value);
                }
            }
            return target;
        }
    }
}
