/*
 * Converts objects of type T to and from XML with XmlSerializer, through in-memory strings or
 * files. Each call builds its own serializer. Writing to a file overwrites it as UTF-8, and
 * reading from a file can override the expected root element name.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Comm.Library.XML
{
    /// <summary>
    /// XML序列化
    /// </summary>
    public class XmlSerializerHelper
    {
        /// <summary>
        /// 对象序列化为XML字符串
        /// </summary>
        public static string Serializer<T>(T obj)
        {
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
                // StringWriter reports UTF-16, so the XML declaration in the returned text says
                // utf-16.
                return writer.ToString();
            }
        }

        /// <summary>
        /// XML字符串反序列化为对象
        /// </summary>
        public static T Deserializer<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                // Text that is not well-formed, or that does not map to T, surfaces as an
                // InvalidOperationException from Deserialize.
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// 对象序列化到文件(UTF-8)
        /// </summary>
        public static void SerializerToFile<T>(T obj, string fileName)
        {
            // false truncates an existing file instead of appending to it.
            using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
            }
        }

        /// <summary>
        /// 从文件反序列化
        /// </summary>
        public static T DeserializerFromFile<T>(string fileName)
        {
            // A null root name selects the plain serializer, so the file's root must match T's own
            // mapping.
            return DeserializerFromFile<T>(fileName, null);
        }

        /// <summary>
        /// 从文件反序列化，rootName为根元素名称
        /// </summary>
        public static T DeserializerFromFile<T>(string fileName, string rootName)
        {
            // For example, rootName "Config" lets a file whose root is <Config> load into T even
            // when T maps to another element name.
            XmlSerializer serializer = string.IsNullOrEmpty(rootName) ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), new XmlRootAttribute(rootName));
            using (FileStream stream = File.OpenRead(fileName))
            {
                return (T)serializer.Deserialize(stream);
            }
        }
    }
}
