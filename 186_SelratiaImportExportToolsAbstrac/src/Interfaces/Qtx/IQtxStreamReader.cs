/*
 * Reads a stream asynchronously into a list of QTX standards.
 */
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;

public interface IQtxStreamReader
{
    Task<IList<QtxStandardColorDto>> ReadFromStream(Stream fileStream);
}
