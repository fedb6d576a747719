// Business-layer stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using VALNEVIK.Huxley.API.Configuration;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Security.Licensing;

namespace VALNEVIK.Huxley.StandIn
{
    /// <summary>
    /// A company file on disk: the signature "MYOX" and the file's id, then its records, user
    /// passwords, company properties, licence and product profile. Records are kept as the
    /// interfaces they implement and the values they hold, so reading gives records again.
    /// </summary>
    public static class CompanyFileStore
    {
        private const string Signature = "MYOX";

        public static void Write(CompanyFileData data)
        {
            var state = new Dictionary<string, object>
            {
                { "Sets", data.Sets.ToDictionary(p => p.Key, p => p.Value) },
                { "Passwords", data.Passwords },
                { "Properties", data.Properties.Where(p => Storable(p.Value)).ToDictionary(p => p.Key, p => p.Value) },
                { "Licence", data.Licence },
                { "ProductProfile", data.ProductProfile },
            };
            using (var stream = File.Create(data.Path))
            {
                WriteHeader(stream, data.Id);
                new BinaryFormatter().Serialize(stream, state);
            }
        }

        /// <summary>
        /// The records of the company file at the path.
        /// </summary>
        public static CompanyFileData Read(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                var id = ReadHeader(stream, path);
                var state = (Dictionary<string, object>)new BinaryFormatter().Deserialize(stream);
                var data = new CompanyFileData(path, id);
                foreach (var set in (Dictionary<SetType, List<object>>)state["Sets"])
                {
                    data.Sets[set.Key] = set.Value;
                    set.Value.ForEach(row => RowVersion.Passed(Record.Get<byte[]>(row, "ChangeCtr")));
                }
                foreach (var password in (Dictionary<int, string>)state["Passwords"])
                {
                    data.Passwords[password.Key] = password.Value;
                }
                foreach (var property in (Dictionary<string, object>)state["Properties"])
                {
                    data.Properties[property.Key] = property.Value;
                }
                data.Licence = (ICompanyFileLicence)state["Licence"];
                data.ProductProfile = (IProductProfile)state["ProductProfile"];
                return data;
            }
        }

        /// <summary>
        /// The id in the file's header.
        /// </summary>
        public static Guid ReadId(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return ReadHeader(stream, path);
            }
        }

        private static void WriteHeader(Stream stream, Guid id)
        {
            var signature = Encoding.ASCII.GetBytes(Signature);
            stream.Write(signature, 0, signature.Length);
            stream.Write(id.ToByteArray(), 0, 16);
        }

        private static Guid ReadHeader(Stream stream, string path)
        {
            var header = new byte[Signature.Length + 16];
            if (stream.Read(header, 0, header.Length) != header.Length || Encoding.ASCII.GetString(header, 0, Signature.Length) != Signature)
            {
                throw new InvalidDataException(path + " is not a company file.");
            }
            return new Guid(header.Skip(Signature.Length).ToArray());
        }

        /// <summary>
        /// Values the file can hold: records, and serializable values whose items are storable
        /// too. Others (delegates, queries, plain classes) stay in memory only.
        /// </summary>
        private static bool Storable(object value)
        {
            if (value == null || value is string || Record.IsRecord(value))
            {
                return true;
            }
            if (value is Delegate || !value.GetType().IsSerializable)
            {
                return false;
            }
            if (value is IDictionary dictionary)
            {
                return dictionary.Keys.Cast<object>().All(Storable) && dictionary.Values.Cast<object>().All(Storable);
            }
            return !(value is IEnumerable items) || items.Cast<object>().All(Storable);
        }

        /// <summary>
        /// A record as written: its interfaces and the values it holds that the file can hold.
        /// Reading it gives the record back over the values read, which the reader fills in once
        /// every object they refer to is read.
        /// </summary>
        [Serializable]
        internal sealed class StoredRecord : ISerializable, IObjectReference
        {
            private readonly string[] _interfaces;
            private readonly Dictionary<string, object> _values;
            [NonSerialized]
            private object _record;

            private StoredRecord(SerializationInfo info, StreamingContext context)
            {
                _interfaces = (string[])info.GetValue("Interfaces", typeof(string[]));
                _values = (Dictionary<string, object>)info.GetValue("Values", typeof(Dictionary<string, object>));
            }

            /// <summary>
            /// Writes the record in this form.
            /// </summary>
            public static void Write(object record, SerializationInfo info)
            {
                info.SetType(typeof(StoredRecord));
                info.AddValue("Interfaces", Record.Interfaces(record).Select(i => i.AssemblyQualifiedName).ToArray());
                info.AddValue("Values", Record.Values(record).Where(p => !p.Key.StartsWith("event:") && Storable(p.Value)).ToDictionary(p => p.Key, p => p.Value));
            }

            public void GetObjectData(SerializationInfo info, StreamingContext context)
            {
                throw new NotSupportedException();
            }

            public object GetRealObject(StreamingContext context)
            {
                if (_record == null)
                {
                    var types = _interfaces.Select(Type.GetType).Where(t => t != null).ToArray();
                    _record = Record.Create(types[0], types.Skip(1).ToArray(), _values);
                }
                return _record;
            }
        }
    }
}
