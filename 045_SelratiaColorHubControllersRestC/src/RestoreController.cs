/*
 * Receives backup uploads as multipart requests and passes the first section's body stream to
 * RestoreService, plus endpoints to finish a partwise backup and to clear tables. The three upload
 * actions follow one sequence. They set the platform from the route, let ParseBackupStream
 * validate the request and return its first section, and pass that section's body to the service.
 * Then they dispose the stream in a finally block. BadRequestException is what ParseBackupStream
 * throws when an upload is malformed.
 */
using ObriLin.Web.Helpers;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;

namespace Selratia.ColorHub.Controllers.RestControllers;

[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
public class RestoreController : ControllerBase
{
    /// <summary>
    /// 1024*1024*1024 = 1,073,741,824 bytes, and times 10 gives 10,737,418,240 (10 GiB). The L
    /// suffix makes the product long; in int arithmetic the last multiplication would overflow. The
    /// value sets both the request size limit and the multipart body length limit on each upload
    /// action.
    /// </summary>
    private const long MaxFileSize = 1 * 1024 * 1024 * 1024L * 10;
    private readonly ILogger<RestoreController> logger;
    private readonly IColibriPlatformProvider platformProvider;
    private readonly RestoreService restoreService;

    public RestoreController(
        IColibriPlatformProvider platformProvider,
        RestoreService restoreService,
        ILogger<RestoreController> logger)
    {
        this.platformProvider = platformProvider;
        this.restoreService = restoreService;
        this.logger = logger;
    }

    [HttpPost("{platform}/restore")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [DisableFormValueModelBinding]
    [RequestSizeLimit(MaxFileSize)]
    [RequestFormLimits(MultipartBodyLengthLimit = MaxFileSize)]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task Restore(string platform)
    {
        platformProvider.SetPlatformId(platform);
        var section = await ParseBackupStream();
        var fileStream = section.Body;
        // The finally block disposes the section body even when the service throws, and the null
        // check keeps disposal from throwing.
        try
        {
            await restoreService.RestoreBackup(fileStream);
        }
        finally
        {
            if (fileStream is not null) await fileStream.DisposeAsync();
        }
    }

    private async Task<MultipartSection> ParseBackupStream()
    {
        // Requests with a missing or non-multipart Content-Type are rejected before any of the
        // body is read.
        if ((Request.ContentType is null) || !MultipartRequestHelper.IsMultipartContentType(Request.ContentType))
            throw new BadRequestException("Not a multipart request");
        var boundary = MultipartRequestHelper.GetBoundary(MediaTypeHeaderValue.Parse(Request.ContentType!),
            70);
        // The reader pulls sections straight from the request body stream, so the returned
        // section's Body is read from the live request.
        var reader = new MultipartReader(boundary, Request.Body);

        // Only the first section is read, and any later sections are ignored.
        var section = await reader.ReadNextSectionAsync();
        if (section is null) throw new BadRequestException("No sections in multipart defined");

        if (!ContentDispositionHeaderValue.TryParse(section.ContentDisposition!, out var contentDisposition))
            throw new BadRequestException("No content disposition in multipart defined");
        // The encoded filename* parameter is preferred and the plain filename is the fallback. A
        // name is only required to be present; it is neither used nor returned.
        var filename = contentDisposition.FileNameStar.ToString();
        if (string.IsNullOrEmpty(filename)) filename = contentDisposition.FileName.ToString();
        if (string.IsNullOrEmpty(filename)) throw new BadRequestException("No filename defined.");
        return section;
    }

    [HttpPost("{platform}/startPartwiseBackup")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [DisableFormValueModelBinding]
    [RequestSizeLimit(MaxFileSize)]
    [RequestFormLimits(MultipartBodyLengthLimit = MaxFileSize)]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task StartPartwiseBackup(string platform)
    {
        platformProvider.SetPlatformId(platform);
        var section = await ParseBackupStream();
        var fileStream = section.Body;
        try
        {
            // The uploaded body goes to the partwise start step, with the same disposal pattern as
            // Restore.
            await restoreService.StartPartwiseBackup(fileStream);
        }
        finally
        {
            if (fileStream is not null) await fileStream.DisposeAsync();
        }
    }

    [HttpPost("{platform}/restorePartwiseBackup")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [DisableFormValueModelBinding]
    [RequestSizeLimit(MaxFileSize)]
    [RequestFormLimits(MultipartBodyLengthLimit = MaxFileSize)]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task RestorePartwiseBackup(string platform)
    {
        platformProvider.SetPlatformId(platform);
        var section = await ParseBackupStream();
        var fileStream = section.Body;
        try
        {
            // Same disposal pattern as Restore, but the stream goes to the partwise restore step.
            await restoreService.RestorePartwiseBackup(fileStream);
        }
        finally
        {
            if (fileStream is not null) await fileStream.DisposeAsync();
        }
    }

    [HttpGet("{platform}/finishPartwiseBackup")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task FinishPartwiseBackup(string platform)
    {
        platformProvider.SetPlatformId(platform);
        // No upload is read here; only the platform is set before the service call.
        await restoreService.FinishPartwiseBackup();
    }

    [HttpGet("{platform}/clearTables")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task ClearTables(string platform)
    {
        platformProvider.SetPlatformId(platform);
        // Only the platform route value is used; which tables are cleared is left to the service.
        await restoreService.ClearTables();
    }
}

/// <summary>
/// A message-only exception thrown by ParseBackupStream for each upload validation failure.
/// </summary>
public class BadRequestException(string message) : Exception(message);
