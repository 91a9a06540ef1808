using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Selratia.XSLT
{
    /// <summary>
    /// Applies an XSLT style sheet to a DataSet's XML (export) or to an XML file whose result is
    /// read into a DataSet (import).
    /// </summary>
    public class DataSetXSLTransformer
    {
        private readonly XslCompiledTransform transform = new XslCompiledTransform();

        /// <summary>
        /// Loads the style sheet; the caller keeps ownership of the stream.
        /// </summary>
        public void Load(Stream styleSheet)
        {
            using (var reader = XmlReader.Create(styleSheet))
            {
                transform.Load(reader);
            }
        }

        /// <summary>
        /// The style sheet's output for the DataSet's XML.
        /// </summary>
        public string Transform(DataSet dataSet)
        {
            using (var input = XmlReader.Create(new StringReader(dataSet.GetXml())))
            using (var output = new StringWriter())
            {
                transform.Transform(input, null, output);
                return output.ToString();
            }
        }

        /// <summary>
        /// The style sheet's output for the file, read as a DataSet.
        /// </summary>
        public DataSet TransformFile(string fileName)
        {
            return TransformFileInto(fileName, new DataSet());
        }

        protected DataSet TransformFileInto(string fileName, DataSet dataSet)
        {
            var output = new StringBuilder();
            using (var input = XmlReader.Create(fileName))
            using (var writer = new StringWriter(output))
            {
                transform.Transform(input, null, writer);
            }
            dataSet.ReadXml(new StringReader(output.ToString()));
            return dataSet;
        }
    }

    /// <summary>
    /// As DataSetXSLTransformer, reading the transformed file into a typed DataSet.
    /// </summary>
    public class TypedDataSetXSLTransformer<T> : DataSetXSLTransformer where T : DataSet, new()
    {
        public new T TransformFile(string fileName)
        {
            return (T)TransformFileInto(fileName, new T());
        }
    }
}
