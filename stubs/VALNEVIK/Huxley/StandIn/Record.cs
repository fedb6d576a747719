// Business-layer stand-in.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Castle.DynamicProxy;
using VALNEVIK.Huxley.API.Core;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// The one mechanism for entities and containers that only hold what is set on them: an
    /// interface proxy whose properties read and write a dictionary. Members whose value is
    /// computed get a definition here (<see cref="Define{T}"/>), so they are worked out from the
    /// record's own values each time they are read. A record is serialized as its interfaces and
    /// values (<see cref="CompanyFileStore.StoredRecord"/>), which give the record back when read.
    /// </summary>
    public static class Record
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();

        private static readonly ConcurrentDictionary<string, Func<object, object[], object>> Definitions =
            new ConcurrentDictionary<string, Func<object, object[], object>>();

        /// <summary>
        /// A new empty record of T that also implements the given interfaces.
        /// </summary>
        public static T Create<T>(params Type[] alsoImplements) where T : class
        {
            return (T)Create(typeof(T), alsoImplements, new Dictionary<string, object>());
        }

        /// <summary>
        /// A new record of T holding the given values (property name, value).
        /// </summary>
        public static T Create<T>(IDictionary<string, object> values, params Type[] alsoImplements) where T : class
        {
            return (T)Create(typeof(T), alsoImplements, new Dictionary<string, object>(values));
        }

        /// <summary>
        /// A record over the given values themselves, not a copy of them; a mutable amount's is led
        /// by <see cref="ISettableValue"/>.
        /// </summary>
        internal static object Create(Type type, Type[] alsoImplements, IDictionary<string, object> values)
        {
            var main = alsoImplements.Concat(new[] { type }).Contains(typeof(IMutableAmount)) ? typeof(ISettableValue) : type;
            var others = alsoImplements.Concat(new[] { type }).Where(t => t != main && t.IsInterface).Concat(new[] { typeof(ISerializable) }).Distinct().ToArray();
            return Generator.CreateInterfaceProxyWithoutTarget(main, others, new RecordInterceptor(values));
        }

        /// <summary>
        /// True when the object is a record made here.
        /// </summary>
        public static bool IsRecord(object record)
        {
            return Interceptor(record) != null;
        }

        /// <summary>
        /// Sets a value by property name, also one the interface only lets callers read.
        /// </summary>
        public static void Set(object record, string name, object value)
        {
            Values(record)[name] = value;
        }

        /// <summary>
        /// Reads a stored value by property name; default(TValue) when it was never set.
        /// </summary>
        public static TValue Get<TValue>(object record, string name)
        {
            return Values(record).TryGetValue(name, out var value) && value is TValue typed ? typed : default(TValue);
        }

        /// <summary>
        /// The values a record holds. Records not made here are read through their public
        /// properties.
        /// </summary>
        public static IDictionary<string, object> Values(object record)
        {
            var interceptor = Interceptor(record);
            if (interceptor != null)
            {
                return interceptor.Values;
            }

            var values = new Dictionary<string, object>();
            foreach (var type in new[] { record.GetType() }.Concat(record.GetType().GetInterfaces()))
            {
                foreach (var property in type.GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
                {
                    if (!values.ContainsKey(property.Name))
                    {
                        values[property.Name] = property.GetValue(record);
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// A separate record with the same interfaces and a copy of the values; lists are copied,
        /// so adding to the copy leaves the original as it was.
        /// </summary>
        public static T Copy<T>(T record) where T : class
        {
            if (record == null)
            {
                return null;
            }

            var interfaces = Interfaces(record);
            var values = CopyValues(Values(record));
            var main = typeof(T).IsInterface ? typeof(T) : interfaces[0];
            return (T)Create(main, interfaces, values);
        }

        /// <summary>
        /// The interfaces of the business layer that a record implements.
        /// </summary>
        internal static Type[] Interfaces(object record)
        {
            return record.GetType().GetInterfaces()
                .Where(i => i != typeof(IProxyTargetAccessor) && i.Namespace != null && !i.Namespace.StartsWith("System") && !i.Namespace.StartsWith("Castle"))
                .ToArray();
        }

        /// <summary>
        /// A record of another interface carrying the same values, e.g. a lookup row made from the
        /// entity it shows.
        /// </summary>
        public static TTarget Project<TTarget>(object record) where TTarget : class
        {
            return (TTarget)Project(record, typeof(TTarget));
        }

        public static object Project(object record, Type targetType, params Type[] alsoImplements)
        {
            return Create(targetType, alsoImplements, CopyValues(Values(record)));
        }

        private static IDictionary<string, object> CopyValues(IDictionary<string, object> source)
        {
            var values = new Dictionary<string, object>();
            foreach (var pair in source.Where(p => !p.Key.StartsWith("event:")))
            {
                values[pair.Key] = CopyValue(pair.Value);
            }
            return values;
        }

        /// <summary>
        /// Records held by a record, and lists and dictionaries of them, are copied too.
        /// </summary>
        private static object CopyValue(object value)
        {
            if (IsRecord(value))
            {
                return Copy(value);
            }
            if (value is IDictionary dictionary && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy.Add(entry.Key, CopyValue(entry.Value));
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(CopyValue(item));
                }
                return copy;
            }
            return value;
        }

        /// <summary>
        /// Gives a member of T (a property read or a method) a computation from the record and the
        /// call's arguments.
        /// </summary>
        public static void Define<T>(string member, Func<T, object[], object> computation) where T : class
        {
            Definitions[typeof(T).FullName + "." + member] = (record, arguments) => computation((T)record, arguments);
        }

        internal static Func<object, object[], object> FindDefinition(Type declaringType, string member)
        {
            return Definitions.TryGetValue(declaringType.FullName + "." + member, out var definition) ? definition : null;
        }

        private static RecordInterceptor Interceptor(object record)
        {
            return (record as IProxyTargetAccessor)?.GetInterceptors().OfType<RecordInterceptor>().FirstOrDefault();
        }
    }
}
