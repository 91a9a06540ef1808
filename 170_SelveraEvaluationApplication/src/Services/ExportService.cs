using Selratia.ImportExportTools.Abstractions.Interfaces.Qtx;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Common.Exceptions;
using Selvera.Evaluation.Common.Exceptions.Export;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selvera.Evaluation.Application.Mappers;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Provides methods for exporting jobs to various formats.
/// </summary>
public class ExportService : IExportService
{
    private readonly IJobRepository jobRepository;
    private readonly IBatchRepository batchRepository;
    private readonly IQtxStreamWriter qtxStreamWriter;

    /// <summary>
    /// Initializes a new instance of the <see cref="ExportService"/> class.
    /// </summary>
    /// <param name="jobRepository">Read-only job repository.</param>
    /// <param name="batchRepository">Read-only batch repository.</param>
    /// <param name="qtxStreamWriter">QTX stream writer.</param>
    public ExportService(IJobRepository jobRepository, IBatchRepository batchRepository, IQtxStreamWriter qtxStreamWriter)
    {
        this.jobRepository = jobRepository;
        this.batchRepository = batchRepository;
        this.qtxStreamWriter = qtxStreamWriter;
    }

    /// <summary>
    /// Exports the job with the given id as a QTX file and returns the binary content.
    /// </summary>
    /// <param name="jobId">The job id to export.</param>
    /// <param name="ct">Cancellation token.</param>
    /// <returns>The exported file content and file name.</returns>
    public async Task<QtxExportResult> ExportJobToQtxAsync(Guid jobId, CancellationToken ct)
    {
        var job = await jobRepository.GetEntityByIdAsync(jobId, false, ct) ?? throw new JobNotFoundException(jobId);

        // A job without targets would produce a file with no standards, so it is rejected before
        // any batches are loaded.
        if (job.Targets.Count == 0) throw new JobHasNoTargetStandardException(jobId);

        var qtxStandards = new List<Selratia.ImportExportTools.Abstractions.Dtos.Qtx.QtxStandardColorDto>();

        foreach (var target in job.Targets)
        {
            var qtxStandard = QtxExportMapper.ToStandardDto(target);

            // Batches are read per target, one repository call per target. Each measurement
            // becomes its own batch row, so a batch with three measurements adds three rows under
            // that target.
            var batchRowsPerTarget = (await batchRepository.GetByTargetIdsAsync([target.Id], false, ct))
            .SelectMany(s => s.Measurements.Select(m => QtxExportMapper.ToBatchDto(s, m)));

            qtxStandard.Batches.AddRange(batchRowsPerTarget);

            qtxStandards.Add(qtxStandard);
        }

        using var ms = new MemoryStream();

        try
        {
            await qtxStreamWriter.WriteToStream(ms, qtxStandards);
        }
        catch (Exception ex) when (ex is not DomainException)
        {
            throw new QtxExportErrorException(ex);
        }

        // ToArray copies the written bytes before the stream is disposed at the end of the method.
        var bytes = ms.ToArray();

        var fileName = BuildFileName(job.JobName);

        return new QtxExportResult(bytes, fileName);
    }

    /// <summary>
    /// Builds a safe QTX file name based on the job name.
    /// </summary>
    private static string BuildFileName(string jobName)
    {
        var invalidChars = Path.GetInvalidFileNameChars();

        // Each character that is not allowed in a file name on the current platform is replaced
        // one for one, so the length stays the same. For example, "A/B" becomes "A_B" on every
        // platform.
        var safeBase = new string(jobName
        .Select(c => invalidChars.Contains(c) ? '_' : c)
        .ToArray());

        // A name that is empty or only whitespace falls back to "export", so the result is never
        // just ".qtx".
        if (string.IsNullOrWhiteSpace(safeBase)) safeBase = "export";

        return safeBase + ".qtx";
    }
}
