/*
 * Saves the object cache for one company file to a binary file in the user's application data
 * folder and reads it back. The file name is built lazily from the company file: the id for online
 * files, otherwise server, port and database joined together. Persist, Restore and ClearCache
 * catch every exception. A failed write is logged and the file removed, and a failed read is
 * logged and returns null, so callers must treat null as no cache. Deserialization resolves types
 * through a binder that accepts only listed assemblies.
 */
using System;
using System.IO;
using System.Reflection;
using VALNEVIK.Huxley.API.Core;
using VALNEVIK.Huxley.IAPI;
using VALNEVIK.Huxley.ServiceModel;
using VALNEVIK.Huxley.UI.Model.Caching;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using VALNEVIK.Huxley.VersionIndependent.Utilities.Logging;
using VIM = VALNEVIK.Huxley.VersionIndependent.Utilities.FileSystem;

namespace VALNEVIK.Huxley.UI.Model.Facades.Common
{
    ///<summary>
    /// This saves cache to and reads cache from the user's application data folder
    ///</summary>
    class CompanyFileCacheStorage : ICompanyFileCacheStorage
    {
        readonly IIntCompanyFile _companyFile;
        /// <summary>
        /// Null until FileName first builds it.
        /// </summary>
        string _fileName;
        private static readonly ILogger Logger = VersionIndependent.Utilities.Logging.LogManager.GetCurrentClassLogger();

        public CompanyFileCacheStorage(IIntCompanyFile companyFile)
        {
            _companyFile = companyFile;
        }

        /// <summary>
        /// Computed on first use and then reused, and building it also creates the cache folder if
        /// it is missing.
        /// </summary>
        string FileName
        {
            get
            {
                if (_fileName == null)
                {
                    var folderName = GetUserAppDataCacheFolder(true);
                    // For a local file, server srv, port 1433 and database books give the suffix
                    // srv1433books, with no separators.
                    var companyFileName = _companyFile.IsOnlineFile
                                              ? _companyFile.Id.ToString()
                                              : _companyFile.Connection.Server + _companyFile.Connection.PortNo + _companyFile.Connection.Database;
                    _fileName = Path.Combine(folderName, UI.Resources.Constants.CompanyFile_LocalCache_FileName + "_" + companyFileName);
                    // The .cache extension is appended, so any dot-suffixed tail of the name (for
                    // example a server with dots) is kept.
                    _fileName = _fileName + ".cache";
                }
                return _fileName;
            }
        }

        string GetUserAppDataCacheFolder(bool create)
        {
            // Throws here when the company file has no application set, so FileName cannot be
            // built until it is.
            if (_companyFile.Application == null)
            {
                throw new InvalidOperationException("Application is null - it should have been set immediately after creating a UICompanyFile.");
            }
            var cacheFolder = VIM::AppFolder.GetAppFolderPath(VIM::AppFolderType.UserAppData, VIM::AppContextType.CurrentClient);
            if (create && !Directory.Exists(cacheFolder))
            {
                Directory.CreateDirectory(cacheFolder);
            }
            return cacheFolder;
        }

        public void Persist(ObjectCache cache)
        {
            try
            {
                // FileMode.Create truncates any existing file, so a write that fails partway
                // leaves a broken file for the catch to handle.
                using (var outputStream = new FileStream(FileName, FileMode.Create, FileAccess.Write))
                {
                    Serialize(outputStream, cache);
                }
            }
            catch (Exception ex)
            {
                Logger.ErrorException("Persist failed", ex);
                ClearCache(); // remove the file if it exists, in case it's invalid, etc
            }
        }

        public ObjectCache Restore()
        {
            try
            {
                if (File.Exists(FileName))
                {
                    using (var inputStream = new FileStream(FileName, FileMode.Open, FileAccess.Read))
                    {
                        // Returns null when no file exists. A file whose root object is not an
                        // ObjectCache makes the cast throw, which is caught and also yields null.
                        return (ObjectCache)Deserialize(inputStream);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.InformationException("TryRestore failed", ex);
            }
            return null;
        }

        public void ClearCache()
        {
            try
            {
                if (File.Exists(FileName))
                {
                    // Errors while deleting are logged as warnings and swallowed, so callers get
                    // no sign that the file remained.
                    File.Delete(FileName);
                }
            }
            catch (Exception ex)
            {
                Logger.WarningException("ClearCache failed", ex);
            }
        }

        private static void Serialize(Stream stream, object objToSerialize)
        {
            GetSerializer().Serialize(stream, objToSerialize);
        }

        private static object Deserialize(Stream stream)
        {
            return GetSerializer().Deserialize(stream);
        }

        /// <summary>
        /// A new formatter is built for each call. The Low filter level and the custom binder limit
        /// which types a cache file can produce.
        /// </summary>
        private static IFormatter GetSerializer()
        {
            return new BinaryFormatter
            {
                SurrogateSelector = new SurrogateSelector(),
                Context = new StreamingContext(StreamingContextStates.File),
                AssemblyFormat = FormatterAssemblyStyle.Full,
                TypeFormat = FormatterTypeStyle.TypesAlways,
                FilterLevel = TypeFilterLevel.Low,
                Binder = new CacheSerializationBinder()
            };
        }

        /// <summary>
        /// Only lets the cache file resolve types from the framework core and the application's own assemblies.
        /// </summary>
        private sealed class CacheSerializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Throws when the type cannot be resolved, so an unknown name fails the whole
                // deserialize, which Restore reports as null.
                var type = Type.GetType(typeName + ", " + assemblyName, true);
                if (!IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed in cache: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Checks recursively, testing arrays by element type and generic types by each
            /// argument. List&lt;int&gt; passes, but a generic type with a delegate argument fails,
            /// and delegates and any System.Security namespace are refused outright.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (typeof(Delegate).IsAssignableFrom(type))
                {
                    return false;
                }
                if (type.Namespace != null && type.Namespace.StartsWith("System.Security", StringComparison.Ordinal))
                {
                    return false;
                }
                var assemblySimpleName = type.Assembly.GetName().Name;
                // Only core framework assemblies and assemblies whose simple name starts with
                // VALNEVIK.Huxley. are accepted.
                var isTrustedAssembly = assemblySimpleName == "mscorlib"
                                        || assemblySimpleName == "System"
                                        || assemblySimpleName == "System.Core"
                                        || assemblySimpleName.StartsWith("VALNEVIK.Huxley.", StringComparison.Ordinal);
                if (!isTrustedAssembly)
                {
                    return false;
                }
                if (type.IsGenericType)
                {
                    foreach (var argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                        {
                            return false;
                        }
                    }
                }
                return true;
            }
        }
    }
}
