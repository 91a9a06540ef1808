/*
 * Converts documents between typed objects and XML text with XmlSerializer. Load reads a string
 * into a T, and ToXml writes a T to a string without an XML declaration, indented or not as asked.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Lorvenex.Instruments;

namespace Lorvenex.Internal
{
    /// <summary>
    /// Reads and writes the XML form of the instrument's documents.
    /// </summary>
    public static class XmlDocumentOperations
    {
        public static T Load<T>(string xml)
        {
            var serializer = new XmlSerializer(typeof(T));
            using (var reader = new StringReader(xml))
                return (T)serializer.Deserialize(reader);
        }

        public static string ToXml<T>(T document, Instrument instrument, bool indent)
        {
            var serializer = new XmlSerializer(typeof(T));
            var builder = new StringBuilder();
            // OmitXmlDeclaration keeps the xml header line out of the output. The writer is
            // disposed before ToString runs, so all buffered output has reached the builder by
            // then.
            using (var writer = XmlWriter.Create(builder, new XmlWriterSettings { Indent = indent, OmitXmlDeclaration = true }))
                serializer.Serialize(writer, document);
            return builder.ToString();
        }
    }
}
