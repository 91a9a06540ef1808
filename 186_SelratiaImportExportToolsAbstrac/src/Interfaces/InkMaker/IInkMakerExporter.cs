/*
 * Writes an ExportRecipe to a stream synchronously, without cancellation.
 */
using Selratia.ImportExportTools.Abstractions.Dtos.UniversalBatchingSystem;

namespace Selratia.ImportExportTools.Abstractions.Interfaces.InkMaker;

public interface IInkMakerExporter
{
    void WriteToStream(Stream outputStream, ExportRecipe recipe);
}
