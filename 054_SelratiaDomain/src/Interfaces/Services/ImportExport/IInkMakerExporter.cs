using Selratia.Domain.Interfaces.Biz.ImportExport;

using System.IO;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Tinting series exporter service
    /// </summary>
    public interface IInkMakerExporter
    {
        /// <summary>
        /// Writes the given recipe to the output stream using the ink formulation markup file format.
        /// The output file format can be consumed by a inkmaker .NET application.
        /// </summary>
        /// <param name="outputStream">The memory stream to write to</param>
        /// <param name="forCorrection">Set to true if recipe is a correction</param>
        /// <param name="recipe">Recipe data</param>
        void WriteToStream(Stream outputStream, bool forCorrection, IExportRecipe recipe);
    }
}
