/*
 * Writes an ExportRecipe to a stream asynchronously, with the same signature as
 * IFluidDosingSystemExporter.
 */
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.UniversalBatchingSystem;

public interface IUniversalBatchingSystemExporter
{
    Task WriteToStreamAsync(Stream outputStream, ExportRecipe recipe, CancellationToken cancellationToken);
}
