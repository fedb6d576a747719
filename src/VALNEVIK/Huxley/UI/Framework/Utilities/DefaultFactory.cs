/*
 * Builds objects by reflection, choosing among public and non-public instance constructors the one
 * whose parameters fit the given arguments. The generic overload casts the result of the
 * non-generic one, and Instance is one shared factory.
 */
using System;
using System.Reflection;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Creates instances through the constructor that takes the given arguments, public or not.
    /// </summary>
    public class DefaultFactory : IFactory
    {
        private const BindingFlags ConstructorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static readonly DefaultFactory Instance = new DefaultFactory();

        public object CreateInstance(Type type, params object[] args)
        {
            if (type == null)
                throw new ArgumentNullException(nameof(type));

            // A null argument array becomes an empty one, so the parameterless constructor is
            // chosen.
            return Activator.CreateInstance(type, ConstructorFlags, null, args ?? new object[0], null);
        }

        public T CreateInstance<T>(params object[] args)
        {
            return (T)CreateInstance(typeof(T), args);
        }
    }
}
