using System;
using System.IO;
using System.Text;

namespace VALNEVIK.Huxley.UI.Framework.Utilities.FileMetadata
{
    /// <summary>
    /// Reads what a company file says about itself without opening it.
    /// </summary>
    public static class CompanyFileOperations
    {
        private const string Signature = "MYOX";

        /// <summary>
        /// The data file's id from the file's header: the signature, then the id. Empty when the
        /// file is not a company file.
        /// </summary>
        public static string GetDataFileGuid(string filePath, bool allowSqlExpress)
        {
            using (var reader = new BinaryReader(File.OpenRead(filePath)))
            {
                if (reader.BaseStream.Length < Signature.Length + 16
                    || Encoding.ASCII.GetString(reader.ReadBytes(Signature.Length)) != Signature)
                {
                    return string.Empty;
                }
                return new Guid(reader.ReadBytes(16)).ToString();
            }
        }
    }
}
