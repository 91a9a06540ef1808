/*
 * Serializes a CxF object to the output stream as indented UTF-8 XML without a byte order mark.
 * Before serializing, it chooses which namespace prefixes to declare: the spot-ink set when the
 * first custom resource is a SpotInkCharacterisation element, the plain CxF3 set otherwise. The
 * stream is rewound afterwards, so it must be seekable.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Selratia.ImportExportTools.Abstractions.DataContracts.CxF.CxF3;
using Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;
using Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;

namespace Selratia.ImportExportTools.Infrastructure.Cxf
{
    public class CxF3StreamWriter : ICxF3StreamWriter
    {
        public void WriteToStream(Stream outputStream, CxF cxf3)
        {
            IEnumerable<CxfNamespaceType> namespaces = GetNamespaces(cxf3);

            var settings = new XmlWriterSettings
            {
                Indent = true,
                Encoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false)
            };

            // Disposing the writer flushes all XML into the stream. XmlWriterSettings leaves
            // CloseOutput false, so the stream stays open for the rewind below.
            using (var writer = XmlWriter.Create(outputStream, settings))
            {
                var serializer = new XmlSerializer(typeof(CxF));

                var xmlNamespaces = new XmlSerializerNamespaces();

                foreach (var namespaceType in namespaces)
                {
                    // Registering prefixes makes the serializer emit these prefixes rather than
                    // generated ones.
                    xmlNamespaces.Add(namespaceType.Prefix, namespaceType.Namespace);
                }
                   
                serializer.Serialize(writer, cxf3, xmlNamespaces);
            }

            outputStream.Position = 0;
        }

        private static IEnumerable<CxfNamespaceType> GetNamespaces(CxF cxf3)
        {
            CxfNamespaceType[] namespaces;
            // Only the first entry is checked. A null cxf3, missing resources or an empty array
            // all fall through to the set without spot ink.
            if (cxf3?.CustomResources?.Any?.Length > 0 && cxf3.CustomResources.Any[0]?.LocalName == "SpotInkCharacterisation")
            {
                namespaces = CxfNamespaceType.GetCxf3WithSpotInk();
            }
            else
            {
                namespaces = CxfNamespaceType.GetCxf3WithoutSpotInk();
            }

            return namespaces;
        }
    }
}
