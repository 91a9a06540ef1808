/*
 * Reads a CxF3 document from a stream into a CxF object. The whole input is read as text and every
 * xsi:type attribute is stripped. The result is copied into a memory stream and passed to
 * XmlSerializer. If CxF3 deserialization fails, the same cleaned text is tried as a CxF1 document
 * with root "CXF". Success there becomes an exception with the message "CxF1", so callers can tell
 * the older format apart. Otherwise the original CxF3 failure is rethrown. The caller's stream is
 * left open.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Selratia.Framework.Architecture;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;
using CxF1 = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF1;

namespace Selratia.ImportExportTools.Infrastructure.Cxf
{
    public class CxF3StreamReader : ICxF3StreamReader
    {
        public CxF ReadFromStream(Stream xmlStream)
        {
            Check.ArgumentNullCheck(xmlStream, nameof(xmlStream), nameof(ReadFromStream));

            using (MemoryStream cxfCleanStream = new MemoryStream())
            {
                using (StreamWriter sw = new StreamWriter(cxfCleanStream))
                {
                    #region Remove type tags

                    try
                    {
                        // BOM detection overrides the UTF-8 default when the input carries a byte
                        // order mark; leaveOpen keeps the caller's stream undisposed.
                        using (var reader = new StreamReader(xmlStream, System.Text.Encoding.UTF8, detectEncodingFromByteOrderMarks: true, bufferSize: 1024, leaveOpen: true))
                        {
                            // The lazy ".*?" stops at the first closing quote, so each xsi:type
                            // attribute is removed on its own, without swallowing the text between
                            // two of them.
                            var cxFRemovedTagString = Regex
                                .Replace(reader.ReadToEnd(), " xsi:type=\".*?\"", "");

                            sw.Write(cxFRemovedTagString);
                            sw.Flush();
                            // The flush and rewind are needed; without them the deserializer would
                            // start at the end of the written text and read nothing.
                            cxfCleanStream.Position = 0;
                        }
                    }
                    catch (Exception)
                    {
                        // Any read or regex failure surfaces only as this message, without the
                        // underlying exception.
                        throw new Exception("Removal of unsupported tag failed");
                    }

                    #endregion

                    #region deserialize cxf3

                    try
                    {
                        var reader = XmlReader.Create(cxfCleanStream);
                        XmlSerializer serializer = new XmlSerializer(typeof(CxF));
                        var cxf = serializer.Deserialize(reader) as CxF;

                        if (cxf == null)
                        {
                            throw new Exception($"Could not deserialize CxF3!");
                        }

                        return cxf;
                    }
                    catch (Exception)
                    {
                        XmlReaderSettings settings = new XmlReaderSettings();
                        // The default DtdProcessing.Prohibit would throw on a DOCTYPE, which older
                        // CxF1 files may carry; Ignore skips it instead.
                        settings.DtdProcessing = DtdProcessing.Ignore;

                        // The failed CxF3 attempt has already moved the stream position, so it is
                        // reset before the second parse.
                        cxfCleanStream.Position = 0;

                        XmlReader reader = XmlReader.Create(cxfCleanStream, settings);

                        var root = new XmlRootAttribute("CXF");
                        var serializer = new XmlSerializer(typeof(CxF1.CXF), root);

                        var cxf1Data = serializer.Deserialize(reader) as CxF1.CXF;
                        if (cxf1Data != null)
                        {
                            throw new Exception("CxF1");
                        }

                        // The plain throw rethrows the CxF3 exception with its stack. If the CxF1
                        // parse itself throws, that exception propagates instead.
                        throw;
                    }

                    #endregion
                }
            }
        }
    }
}
