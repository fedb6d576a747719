// Business-layer stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;

namespace VALNEVIK.Huxley.API.ObjectStateHashing
{
    /// <summary>
    /// Hashes the state an object holds (its public readable properties, followed into nested
    /// objects and collections), so two states can be compared for edits.
    /// </summary>
    public static class ObjectStateHashProvider
    {
        public static string CalculateHash(object value)
        {
            var builder = new StringBuilder();
            Append(builder, value, new HashSet<object>(ReferenceEqualityComparer.Instance));
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(builder.ToString()));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        private static void Append(StringBuilder builder, object value, HashSet<object> visited)
        {
            if (value == null)
            {
                builder.Append("null;");
                return;
            }

            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is decimal || value is DateTime || value is Guid)
            {
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture)).Append(';');
                return;
            }

            if (!visited.Add(value))
            {
                builder.Append("ref;");
                return;
            }

            if (value is IEnumerable items)
            {
                builder.Append('[');
                foreach (var item in items)
                {
                    Append(builder, item, visited);
                }
                builder.Append(']');
                return;
            }

            builder.Append(type.FullName).Append('{');
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                builder.Append(property.Name).Append('=');
                Append(builder, property.GetValue(value, null), visited);
            }
            builder.Append('}');
        }

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            public new bool Equals(object x, object y)
            {
                return ReferenceEquals(x, y);
            }

            public int GetHashCode(object obj)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
