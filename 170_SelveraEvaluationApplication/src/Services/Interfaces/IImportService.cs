using System.Threading;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.Services.Interfaces;

/// <summary>
/// Imports color files into a job and removes imported colors.
/// </summary>
public interface IImportService
{
    /// <summary>
    /// Chooses the format-specific import; importType applies only to formats that separate
    /// standards and batches.
    /// </summary>
    Task<ImportResponseDto> ImportAsync(
        Guid jobId,
        Guid fileId,
        string fileName,
        Stream stream,
        ImportTypeEnum importType = ImportTypeEnum.StandardsOnly,
        Guid? targetId = null,
        bool batchImport = false,
        CancellationToken ct = default);

    /// <summary>
    /// Import or update data from a QTX file.
    /// </summary>
    Task<ImportResponseDto> ImportQtxAsync(
        Guid jobId,
        Guid fileId,
        string fileName,
        Stream stream,
        ImportTypeEnum importType = ImportTypeEnum.StandardsOnly,
        Guid? targetId = null,
        bool batchImport = false,
        CancellationToken ct = default);

    /// <summary>
    /// Import or update data from a CXF file.
    /// </summary>
    Task<ImportResponseDto> ImportCxfAsync(
        Guid jobId,
        Guid fileId,
        string fileName,
        Stream stream,
        Guid? targetId = null,
        bool batchImport = false,
        CancellationToken ct = default);

    /// <summary>
    /// Import readings from a MES file.
    /// </summary>
    Task<ImportResponseDto> ImportMesAsync(
        Guid jobId,
        Guid fileId,
        string fileName,
        Stream stream,
        Guid? targetId = null,
        bool batchImport = false,
        CancellationToken ct = default);

    /// <summary>
    /// Deletes all imported colors belonging to the given file (by FileId).
    /// </summary>
    Task DeleteColorsByFileIdAsync(Guid fileId, CancellationToken ct = default);

    /// <summary>
    /// Deletes all imported colors belonging to the given job.
    /// </summary>
    Task DeleteColorsByJobIdAsync(Guid jobId, CancellationToken ct = default);

    /// <summary>
    /// jobId narrows the lookup to colors of that job.
    /// </summary>
    Task<GetColorDetailResponseDto> GetColorDetailAsync(
        Guid importedColorId,
        Guid jobId,
        CancellationToken ct = default);
}
