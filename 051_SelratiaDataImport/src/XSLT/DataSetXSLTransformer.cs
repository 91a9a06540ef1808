using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Selratia.Domain.Constants;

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
            using (var input = ReadSource(fileName))
            using (var writer = new StringWriter(output))
            {
                transform.Transform(input, null, writer);
            }
            dataSet.ReadXml(new StringReader(output.ToString()));
            return dataSet;
        }

        // The import options of a text source (ImporterExporter, RecipeImportEnterprise set them
        // from UserSettings' ImportSample*/ImportRecipe*/ImportQcJob* settings).

        /// <summary>Format of the file read by TransformFile: XML is transformed as it is; the text formats are
        /// first turned into an XML document (see ReadSource) that the style sheet transforms.</summary>
        public IMPORT_FORMATS ImportFormat { get; set; } = IMPORT_FORMATS.XML;

        /// <summary>Separator between the values of a line (CSV, SPREADSHEET, FIX_NUMBER_OF_LINES); empty: a
        /// spreadsheet's tab, otherwise ",".</summary>
        public string LineSeparator { get; set; } = ",";

        /// <summary>TAGGED: separator between a line's tag and its value; empty: "=".</summary>
        public string ElementSeparator { get; set; } = "";

        /// <summary>TAGGED: the tags (separated by ",", ";" or blanks) whose line starts a new item; empty: items
        /// are separated by blank lines.</summary>
        public string MainElements { get; set; } = "";

        /// <summary>Lines skipped at the start of the file.</summary>
        public int IgnoreLines { get; set; }

        /// <summary>CSV/SPREADSHEET: the first line read holds the names of the values.</summary>
        public bool UseFirstLine { get; set; }

        /// <summary>FIX_NUMBER_OF_LINES: the number of lines of one item.</summary>
        public int NumberOfLines { get; set; } = 1;

        /// <summary>
        /// Loads the style sheet file.
        /// </summary>
        public void Load(string styleSheetFile)
        {
            using (var stream = new FileStream(styleSheetFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                Load(stream);
            }
        }

        /// <summary>
        /// Writes the style sheet's output for the DataSet's XML to the stream (UTF-8, the stream stays open).
        /// </summary>
        public void Transform(DataSet dataSet, Stream destination)
        {
            var writer = new StreamWriter(destination, new UTF8Encoding(false));
            writer.Write(Transform(dataSet));
            writer.Flush();
        }

        /// <summary>
        /// The source as XML: an XML file as it is; a text file as
        /// &lt;Import&gt;&lt;Item&gt;&lt;Name&gt;value&lt;/Name&gt;...&lt;/Item&gt;...&lt;/Import&gt;, one Item per line (CSV,
        /// SPREADSHEET), per NumberOfLines lines (FIX_NUMBER_OF_LINES) or per main element (TAGGED). The values are
        /// named by the first line (UseFirstLine), by their tag (TAGGED) or Field1, Field2, ... in their order.
        /// </summary>
        protected XmlReader ReadSource(string fileName)
        {
            if (ImportFormat == IMPORT_FORMATS.XML)
            {
                return XmlReader.Create(fileName);
            }

            var lines = new List<string>(File.ReadAllLines(fileName));
            lines.RemoveRange(0, Math.Min(Math.Max(IgnoreLines, 0), lines.Count));

            var document = new XmlDocument();
            XmlElement root = document.CreateElement("Import");
            document.AppendChild(root);

            switch (ImportFormat)
            {
                case IMPORT_FORMATS.TAGGED:
                    AddTaggedItems(document, root, lines);
                    break;
                case IMPORT_FORMATS.FIX_NUMBER_OF_LINES:
                    int linesPerItem = Math.Max(NumberOfLines, 1);
                    for (int first = 0; first < lines.Count; first += linesPerItem)
                    {
                        var values = new List<string>();
                        for (int i = first; i < Math.Min(first + linesPerItem, lines.Count); i++)
                        {
                            values.AddRange(Split(lines[i], ValueSeparator));
                        }
                        AddItem(document, root, null, values);
                    }
                    break;
                default: // CSV, SPREADSHEET
                    string[] names = null;
                    foreach (string line in lines)
                    {
                        if (line.Trim().Length == 0) continue;
                        string[] values = Split(line, ValueSeparator);
                        if (UseFirstLine && names == null)
                        {
                            names = values;
                            continue;
                        }
                        AddItem(document, root, names, values);
                    }
                    break;
            }

            return new XmlNodeReader(document);
        }

        private string ValueSeparator => !string.IsNullOrEmpty(LineSeparator) ? LineSeparator : ImportFormat == IMPORT_FORMATS.SPREADSHEET ? "\t" : ",";

        private static string[] Split(string line, string separator)
        {
            // "\t" typed in the options stands for a tab.
            string[] parts = line.Split(new[] { separator.Replace("\\t", "\t") }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i].Trim().Trim('"');
            }
            return parts;
        }

        private void AddTaggedItems(XmlDocument document, XmlElement root, List<string> lines)
        {
            string separator = string.IsNullOrEmpty(ElementSeparator) ? "=" : ElementSeparator;
            var mainElements = new HashSet<string>((MainElements ?? "").Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
            XmlElement item = null;
            foreach (string line in lines)
            {
                if (line.Trim().Length == 0)
                {
                    // Without main elements a blank line ends the item.
                    if (mainElements.Count == 0) item = null;
                    continue;
                }
                int at = line.IndexOf(separator, StringComparison.Ordinal);
                string tag = (at < 0 ? line : line.Substring(0, at)).Trim();
                string value = at < 0 ? "" : line.Substring(at + separator.Length).Trim().Trim('"');
                if (item == null || mainElements.Contains(tag))
                {
                    item = document.CreateElement("Item");
                    root.AppendChild(item);
                }
                XmlElement element = document.CreateElement(ElementName(tag, item.ChildNodes.Count + 1));
                element.InnerText = value;
                item.AppendChild(element);
            }
        }

        private static void AddItem(XmlDocument document, XmlElement root, string[] names, IList<string> values)
        {
            XmlElement item = document.CreateElement("Item");
            root.AppendChild(item);
            for (int i = 0; i < values.Count; i++)
            {
                string name = names != null && i < names.Length ? names[i] : null;
                XmlElement element = document.CreateElement(ElementName(name, i + 1));
                element.InnerText = values[i];
                item.AppendChild(element);
            }
        }

        /// <summary>The name as an XML element name (invalid characters encoded); FieldN when it has none.</summary>
        private static string ElementName(string name, int position)
        {
            return string.IsNullOrEmpty(name) ? "Field" + position : XmlConvert.EncodeLocalName(name);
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
