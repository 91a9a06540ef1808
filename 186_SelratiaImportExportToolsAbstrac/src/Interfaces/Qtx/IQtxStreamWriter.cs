/*
 * Writes a list of QTX standards to a stream asynchronously.
 */
using Selratia.ImportExportTools.Abstractions.Dtos.Qtx;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;

public interface IQtxStreamWriter
{
    public Task WriteToStream(Stream outputStream, IList<QtxStandardColorDto> standards);
}
