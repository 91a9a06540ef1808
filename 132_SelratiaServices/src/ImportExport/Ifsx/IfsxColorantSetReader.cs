/*
 * Reads one InkFormulation from an XML stream with XmlSerializer, reading from the stream's
 * current position. Any failure is logged and then rethrown unchanged to the caller.
 */
namespace Selratia.Services.ImportExport.Ifsx;

using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Selratia.Domain.ImportExport.Ifsx;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.Interfaces;

public class IfsxColorantSetReader(IColibriLoggerSingleton logger) : IIfsxColorantSetReader
{
    public InkFormulation ReadInkFormulationFromStream(Stream stream)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(InkFormulation));
            XmlReader xmlReader = XmlReader.Create(stream);

            return (InkFormulation)serializer.Deserialize(xmlReader);
        }
        catch (Exception exception)
        {
            logger.Error($"Cannot read IFSX File:", exception);
            // A bare throw keeps the original exception and its stack trace after logging.
            throw;
        }
    }
}
