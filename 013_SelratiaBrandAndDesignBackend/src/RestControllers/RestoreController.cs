/*
 * Accepts backup uploads as streamed multipart requests and hands the raw file stream to
 * RestoreService, either as one full restore or as a partwise sequence of start, restore and
 * finish calls; it also clears tables through DbService. Every upload action first runs
 * ParseBackupStream, which checks the content type, reads only the first multipart section and
 * requires that section to name a file. The section body is passed on as a stream and disposed in
 * a finally block whether or not the service throws.
 */
using ObriLin.Web.Helpers;
using Selratia.BrandAndDesign.Backend.Resources.BackupRestore;
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Net.Http.Headers;
using Microsoft.AspNetCore.WebUtilities;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

[Authorize]
[ApiController]
[Route("api/v1")]
public class RestoreController : ControllerBase
{
    private readonly RestoreService restoreService;
    private readonly DbService dbService;
    /// <summary>
    /// Used for both RequestSizeLimit and MultipartBodyLengthLimit, so the two caps always stay
    /// equal.
    /// </summary>
    private const long MaxFileSize = 10737418240; //10 GB

    public RestoreController(RestoreService restoreService, DbService dbService)
    {
        this.restoreService = restoreService;
        this.dbService = dbService;
    }

    [HttpPost("{platform}/restore")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [DisableFormValueModelBinding]
    [RequestSizeLimit(MaxFileSize)]
    [RequestFormLimits(MultipartBodyLengthLimit = MaxFileSize)]
    public async Task Restore(string platform, CancellationToken cancellationToken = default)
    {
        // A malformed request fails here with BadRequestException, before any restore work begins.
        var firstSection = await ParseBackupStream(cancellationToken);

        Stream? fileStream = firstSection.Body;

        try
        { 
            await restoreService.RestoreBackupAsync(fileStream);
        }
        finally
        {
            if (fileStream is not null)
                await fileStream.DisposeAsync();
        }
    }

    private async Task<MultipartSection> ParseBackupStream(CancellationToken cancellationToken=default)
    {
        var contentType = Request.ContentType ?? "";
        if (!MultipartRequestHelper.IsMultipartContentType(contentType))
        {
            throw new BadRequestException("Not a multipart request");
        }

        var boundary = MultipartRequestHelper.GetBoundary(
            MediaTypeHeaderValue.Parse(contentType),
            70);
        // MultipartReader consumes Request.Body directly, one section at a time, so this code
        // never loads the whole file into memory.
        var reader = new MultipartReader(boundary, Request.Body);
        // Only the first section is read; any later sections in the request are ignored.
        var firstSection = await reader.ReadNextSectionAsync(cancellationToken);
        if (firstSection is null)
        {
            throw new BadRequestException("No sections in multipart defined");
        }

        if (!ContentDispositionHeaderValue.TryParse(firstSection.ContentDisposition, out ContentDispositionHeaderValue? contentDisposition ))
            throw new BadRequestException("No content disposition in multipart defined");

        // The filename* parameter is preferred, with plain filename as the fallback; for example,
        // filename="db.bak" with no filename* yields db.bak. The name is only checked for presence
        // and is not used further.
        var fileName = contentDisposition.FileNameStar.ToString();
        if (string.IsNullOrEmpty(fileName))
            fileName = contentDisposition.FileName.ToString();

        if (string.IsNullOrEmpty(fileName))
            throw new BadRequestException("No filename defined.");

        // The returned section's body stream is still unread; the caller owns it and must dispose
        // it.
        return firstSection;
    }

    [HttpGet("{platform}/clearTables")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    public async Task ClearTables(string platform, CancellationToken cancellationToken = default)
    {
        await dbService.ClearTablesAsync(cancellationToken);
    }
            
    [HttpPost("{platform}/startPartwiseBackup")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [DisableFormValueModelBinding]
    [RequestSizeLimit(MaxFileSize)]
    [RequestFormLimits(MultipartBodyLengthLimit = MaxFileSize)]
    public async Task StartPartwiseBackup(string platform, CancellationToken cancellationToken = default)
    {
        var firstSection = await ParseBackupStream(cancellationToken);

        Stream? fileStream = firstSection.Body;

        try
        {
            await restoreService.StartPartWiseBackup(fileStream);
        }
        finally
        {
            if (fileStream is not null)
                await fileStream.DisposeAsync();
        }
    }
    
    [HttpPost("{platform}/restorePartwiseBackup")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [DisableFormValueModelBinding]
    [RequestSizeLimit(MaxFileSize)]
    [RequestFormLimits(MultipartBodyLengthLimit = MaxFileSize)]
    public async Task RestorePartwiseBackup(string platform, CancellationToken cancellationToken = default)
    {
        var firstSection = await ParseBackupStream(cancellationToken);

        Stream? fileStream = firstSection.Body;

        try
        {
            await restoreService.RestorePartWiseBackup(fileStream);
        }
        finally
        {
            if (fileStream is not null)
                await fileStream.DisposeAsync();
        }
    }
    
    [HttpGet("{platform}/finishPartwiseBackup")]
    [ProducesResponseType(200)]
    [ProducesResponseType(401)]
    [ProducesResponseType(500)]
    [Produces("application/json")]
    public async Task FinishPartwiseBackup(string platform)
    {
        // Takes no upload and only tells the service to finish the partwise sequence.
        await restoreService.FinishPartWiseBackup();
    }
}

/// <summary>
/// Thrown by ParseBackupStream for every rejected upload format.
/// </summary>
public class BadRequestException : Exception
{
    public BadRequestException(string message) : base(message)
    { }
}
