// Business-layer stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Castle.DynamicProxy;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// Backs a record made by <see cref="Record"/>: property values live in a dictionary by name,
    /// event handlers are kept per event, and members with a definition in <see cref="Record"/> are
    /// computed by it. A record is serialized as a <see cref="CompanyFileStore.StoredRecord"/>. Any
    /// other method is not part of the stand-in and throws.
    /// </summary>
    [Serializable]
    public class RecordInterceptor : IInterceptor
    {
        private readonly object _mutex = new object();

        public RecordInterceptor(IDictionary<string, object> values)
        {
            Values = values;
        }

        public IDictionary<string, object> Values { get; }

        public void Intercept(IInvocation invocation)
        {
            var method = invocation.Method;
            var name = method.IsSpecialName && method.Name.IndexOf('_') > 0
                ? method.Name.Substring(method.Name.IndexOf('_') + 1)
                : method.Name;

            if (method.DeclaringType == typeof(ISerializable))
            {
                CompanyFileStore.StoredRecord.Write(invocation.Proxy, (SerializationInfo)invocation.Arguments[0]);
                return;
            }

            var definition = Record.FindDefinition(method.DeclaringType, name);
            if (definition != null && !method.Name.StartsWith("set_"))
            {
                invocation.ReturnValue = definition(invocation.Proxy, invocation.Arguments);
                return;
            }

            if (!method.IsSpecialName)
            {
                throw new NotSupportedException($"{method.DeclaringType.Name}.{method.Name} is not part of the business-layer stand-in.");
            }

            lock (_mutex)
            {
                if (method.Name.StartsWith("get_") && invocation.Arguments.Length == 0)
                {
                    invocation.ReturnValue = GetValue(name, method.ReturnType);
                }
                else if (method.Name.StartsWith("set_") && invocation.Arguments.Length == 1)
                {
                    Values[name] = invocation.Arguments[0];
                }
                else if (method.Name.StartsWith("add_"))
                {
                    Values["event:" + name] = Delegate.Combine(Values.TryGetValue("event:" + name, out var d) ? (Delegate)d : null, (Delegate)invocation.Arguments[0]);
                }
                else if (method.Name.StartsWith("remove_"))
                {
                    Values["event:" + name] = Delegate.Remove(Values.TryGetValue("event:" + name, out var d) ? (Delegate)d : null, (Delegate)invocation.Arguments[0]);
                }
                else
                {
                    throw new NotSupportedException($"{method.DeclaringType.Name}.{method.Name} is not part of the business-layer stand-in.");
                }
            }
        }

        private object GetValue(string name, Type type)
        {
            if (Values.TryGetValue(name, out var value))
            {
                return value;
            }

            // A collection (a list, or a dictionary of business entities such as an event's property bag) that was
            // never set starts empty and is kept, so items added to it stay.
            if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type) && type.IsInterface)
            {
                var arguments = type.GetGenericArguments();
                var list = Activator.CreateInstance(arguments.Length == 2 && arguments[1].Namespace.StartsWith("VALNEVIK.Huxley.API.Entities")
                    ? typeof(Dictionary<,>).MakeGenericType(arguments)
                    : typeof(List<>).MakeGenericType(arguments[0]));
                if (type.IsInstanceOfType(list))
                {
                    Values[name] = list;
                    return list;
                }
            }

            return type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
