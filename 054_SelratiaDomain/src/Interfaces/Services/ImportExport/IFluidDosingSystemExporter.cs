using Selratia.Domain.Interfaces.Biz.ImportExport;

using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport
{
    /// <summary>
    /// Fluid Dosing System exporter service
    /// </summary>
    public interface IFluidDosingSystemExporter
    {
        /// <summary>
        /// Writes the given recipe to the output stream using the fds file format.
        /// </summary>
        /// <param name="outputStream">The memory stream to write to</param>
        /// <param name="forCorrection">Set to true if recipe is a correction</param>
        /// <param name="recipe">Recipe data</param>
        /// <param name="progress">Progress</param>
        /// <param name="cancellationToken">Cancellation token</param>
        Task WriteToStreamAsync(System.IO.Stream outputStream, bool forCorrection, Biz.ImportExport.IExportRecipe recipe, IProgress<ProgressInformation> progress, CancellationToken cancellationToken);
    }
}
