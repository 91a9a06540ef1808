/*
 * Turns an XML stream into a CxF3 object model.
 */
using Cxf3 = Selratia.ImportExportTools.Abstractions.DataContracts.ImportExport.CxF3;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.Cxf;

public interface ICxF3StreamReader
{
    Cxf3.CxF ReadFromStream(Stream xmlStream);
}
