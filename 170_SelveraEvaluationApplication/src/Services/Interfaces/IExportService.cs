/*
 * Exports one job, looked up by id, to a QTX result.
 */
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface IExportService
{
    Task<QtxExportResult> ExportJobToQtxAsync(Guid jobId, CancellationToken ct);
}
