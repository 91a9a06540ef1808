/*
 * Declares a single-method contract that writes one recipe, given as a job result, to a
 * caller-supplied output stream.
 */
using System.IO;

using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    public interface IDatExporter
    {
        void WriteToStream(Stream outputStream, Result recipe);
    }
}
