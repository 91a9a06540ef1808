/*
 * Declares an async export that writes one recipe to an output stream. A flag selects correction
 * output, and the call reports progress and can be cancelled.
 */
using Selratia.Domain.Interfaces.Biz.ImportExport;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Domain.Interfaces.Services.ImportExport;

public interface IUniversalBatchingSystemExporter
{
   Task WriteToStreamAsync(
      Stream outputStream,
      bool forCorrection,
      IExportRecipe recipe,
      IProgress<ProgressInformation> progress,
      CancellationToken cancellationToken);
}
