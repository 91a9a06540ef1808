/*
 * Writes a CxF3 object model out to a given stream.
 */
using Cxf3 = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;

public interface ICxF3StreamWriter
{
    void WriteToStream(Stream outputStream, Cxf3.CxF cxf3);
}
