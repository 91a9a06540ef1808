/*
 * Serves backup data for the platform named in the route: the full backup, one named part, or the
 * list of part names. The full and part endpoints wrap a PushStreamContent whose callback calls
 * WriteContent or WriteContentPart. They return it through the nested HttpResponseMessageResult,
 * which reads that content and copies it into the ASP.NET Core response body. The callback runs
 * only when the result executes, after the action has returned, so the platform id set earlier in
 * the action is already in place.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Asp.Versioning;
using Selratia.Auth.Abstractions.ExternalApiV1.Interfaces;
using Selratia.ColorHub.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace Selratia.ColorHub.Controllers.RestControllers;

/// <summary>
/// API controller for backup management.
/// </summary>
[ApiController]
[Authorize]
[ApiVersion("1.0")]
[Route("api")]
public class BackupController : ControllerBase
{
    private readonly BackupService backupService;
    private readonly ILogger<BackupController> logger;
    private readonly IColibriPlatformProvider platformProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="BackupController"/> class.
    /// </summary>
    /// <param name="platformProvider">The platform provider.</param>
    /// <param name="backupService">The backup service.</param>
    /// <param name="logger">The logger.</param>
    public BackupController(IColibriPlatformProvider platformProvider, BackupService backupService, ILogger<BackupController> logger)
    {
        this.platformProvider = platformProvider;
        this.backupService = backupService;
        // A null logger is replaced with the no-op NullLogger, so later logging calls need no null
        // check.
        this.logger = logger ?? NullLogger<BackupController>.Instance;
    }

    [HttpGet("{platform}/backup")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public IActionResult GetBackup(string platform, CancellationToken cancellationToken = default)
    {
        this.logger.LogDebug($"GetBackup() platform: " + platform);

        // The platform is set before the content is built, because the backup itself is written
        // later from the callback, not inside this action.
        this.platformProvider.SetPlatformId(platform);

        var response = new HttpResponseMessage();
        // The lambda captures the request's cancellation token, and no backup bytes are produced
        // until something reads this content.
        var content = new PushStreamContent(async (stream, httpContent, context) =>
        {
            await this.WriteContent(stream, cancellationToken);
        }, "application/json");

        // The chunked flag goes on the HttpResponseMessage headers, but HttpResponseMessageResult
        // copies only the status code and the body to the real response.
        response.Headers.TransferEncodingChunked = true;
        response.Content = content;

        return new HttpResponseMessageResult(response);
    }

    [HttpGet("{platform}/backuppart")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public IActionResult GetBackuppart(string platform, string partname, CancellationToken cancellationToken = default)
    {
        this.logger.LogDebug($"GetBackup() platform: " + platform);

        this.platformProvider.SetPlatformId(platform);

        var response = new HttpResponseMessage();
        var content = new PushStreamContent(async (stream, httpContent, context) =>
        {
            // partname is passed on without checks, so a null or unknown name reaches
            // BackupService.WriteBackupDataPart as it is.
            await this.WriteContentPart(stream, partname, cancellationToken);
        }, "application/json");

        response.Headers.TransferEncodingChunked = true;
        response.Content = content;

        return new HttpResponseMessageResult(response);
    }

    [HttpGet("{platform}/backupparts")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    [ProducesResponseType(StatusCodes.Status500InternalServerError)]
    [Produces("application/json")]
    [ApiExplorerSettings(GroupName = "privateServices")]
    public async Task<IList<string>> GetBackupparts(string platform, CancellationToken cancellationToken = default)
    {
        this.logger.LogDebug($"GetBackupparts() platform: " + platform);

        this.platformProvider.SetPlatformId(platform);

        var res = await this.backupService.GetBackupParts(cancellationToken);

        return res;
    }

    /// <summary>
    /// Adapts an HttpResponseMessage to MVC's IActionResult so pushed content can be returned from
    /// an action. A null message fails when the result is constructed, not when it executes.
    /// </summary>
    private class HttpResponseMessageResult(HttpResponseMessage responseMessage) : IActionResult
    {
        private readonly HttpResponseMessage responseMessage = responseMessage ?? throw new Exception("response message is null");

        public async Task ExecuteResultAsync(ActionContext context)
        {
            // A new HttpResponseMessage defaults to 200 OK, and neither action here changes it, so
            // this writes 200.
            context.HttpContext.Response.StatusCode = (int)this.responseMessage.StatusCode;

            // Reading the PushStreamContent runs its callback, and the read finishes once the
            // callback has disposed its stream.
            await using (Stream stream = await this.responseMessage.Content.ReadAsStreamAsync())
            {
                await stream.CopyToAsync(context.HttpContext.Response.Body);
                await context.HttpContext.Response.Body.FlushAsync();
            }
        }
    }

    private async Task WriteContent(Stream stream, CancellationToken cancellationToken)
    {
        try
        {
            this.backupService.WriteBackupData(stream);
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex, $"Cannot write content to stream.");
            // The full exception is logged first, then a new Exception carrying only the original
            // message is thrown.
            throw new Exception(ex.Message);
        }
        finally
        {
            // Flush and dispose run whether or not the write failed, and disposing the stream
            // marks the end of the pushed content.
            await stream.FlushAsync(cancellationToken);
            await stream.DisposeAsync();
        }
    }

    /// <summary>
    /// Follows the same pattern as WriteContent for a single named part, and also passes the part
    /// name to the error log as a structured argument.
    /// </summary>
    private async Task WriteContentPart(Stream stream, string partname, CancellationToken cancellationToken)
    {
        try
        {
            this.backupService.WriteBackupDataPart(stream, partname);
        }
        catch (Exception ex)
        {
            this.logger.LogError(ex, "Cannot write content part '{0}' in stream.", partname);
            throw new Exception(ex.Message);
        }
        finally
        {
            await stream.FlushAsync(cancellationToken);
            await stream.DisposeAsync();
        }
    }
}
