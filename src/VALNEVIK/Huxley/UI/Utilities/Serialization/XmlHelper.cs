/*
 * Turns a value into XML text with the standard serializer built for the declared type T.
 */
using System.IO;
using System.Xml.Serialization;

namespace VALNEVIK.Huxley.UI.Utilities.Serialization
{
    /// <summary>
    /// Values to and from XML text.
    /// </summary>
    public static class XmlHelper
    {
        public static string SerializeTypeToXmlString<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                // The declaration in the text names utf-16, the encoding a StringWriter reports.
                return writer.ToString();
            }
        }
    }
}
