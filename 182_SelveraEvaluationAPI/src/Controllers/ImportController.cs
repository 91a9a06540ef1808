using Selvera.Evaluation.API.Internal.Controllers;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Common.Exceptions.Import;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Controllers;

/// <summary>
/// Accepts colour files as multipart uploads and also soft-deletes imported colours by file id or
/// job id.
/// </summary>
public class ImportController(IImportService importService) : BaseEvaluationController
{
    private readonly IImportService _importService = importService;

    /// <summary>
    /// Import a colors
    /// </summary>
    /// <param name="fileId">Import file id</param>
    /// <param name="jobId">Job id</param>
    /// <param name="file">Import file</param>
    /// <param name="importType">Type of colors to import - samples(default)/standards</param>
    /// <param name="targetId">Id of the sample type to import samples in.</param>
    /// <param name="batchImport">Determines if the import will work with batches</param>
    /// <param name="ct">Cancellation token</param>
    /// <exception cref="FileSizeExceededException">Thrown when the file exceeds the size limit.</exception>
    [HttpPost("{fileId}")]
    [ProducesResponseType(typeof(ImportResponseDto), 200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(500)]
    public async Task<IActionResult> ImportAsync(
        [FromRoute] Guid fileId,
        [FromQuery] Guid jobId,
        IFormFile file,
        [FromQuery] ImportTypeEnum importType = ImportTypeEnum.StandardsOnly,
        [FromQuery] Guid? targetId = null,
        [FromQuery] bool batchImport = false,
        CancellationToken ct = default)
    {
        // The limit is 5 × 1024 × 1024 = 5242880 bytes. A larger file is rejected before its
        // stream is opened.
        var fileSizeLimit = 5242880L; // 5MB
        if (file.Length > fileSizeLimit)
        {
            throw new FileSizeExceededException($"{fileSizeLimit} bytes");
        }

        // The stream is disposed when the action returns, so the import service must finish
        // reading it before then.
        using var fileStream = file.OpenReadStream();
        // Samples are the default import type. targetId names the sample type to import into and
        // may be null.
        var response = await _importService.ImportAsync(jobId, fileId, file.FileName, fileStream, importType, targetId, batchImport, ct);
        return Ok(response);

    }

    /// <summary>
    /// Delete colors by fileId. Colors are soft deleted and stamped with soft version related to import file id.
    /// This can be used after confirming than imported colors won't be used in any report.
    /// </summary>
    /// <param name="fileId">Import file id</param>
    [HttpDelete("{fileId}")]
    [ProducesResponseType(204)]
    public async Task<IActionResult> DeleteColorsByFileIdAsync([FromRoute] Guid fileId, CancellationToken ct = default)
    {
        // This is a soft delete. Colours are stamped with a version tied to the file id, so the
        // rows stay in the database.
        await _importService.DeleteColorsByFileIdAsync(fileId, ct);
        return NoContent();
    }

    /// <summary>
    /// Delete colors by jobId. Colors are soft deleted and stamped with soft version related to import file id.
    /// This can be used after confirming than imported colors won't be used in any report.
    /// </summary>
    /// <param name="jobId">Job id</param>
    [HttpDelete]
    [ProducesResponseType(204)]
    public async Task<IActionResult> DeleteColorsByJobIdAsync([FromQuery] Guid jobId, CancellationToken ct = default)
    {
        // Soft-deletes every imported colour that belongs to the job.
        await _importService.DeleteColorsByJobIdAsync(jobId, ct);
        return NoContent();
    }
}
