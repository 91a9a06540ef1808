/*
 * Exposes authorized GET endpoints under api/v1/{platform} that return a full backup, a single
 * named backup part, or the list of part names from BackupService. The two download actions wrap a
 * write callback in a PushStreamContent inside an HttpResponseMessage. The nested
 * HttpResponseMessageResult runs when MVC executes the result: it reads that content as a stream
 * and copies it into the ASP.NET Core response body. The callbacks write through BackupService and
 * then close the stream, which is how PushStreamContent learns that the content has ended.
 */
using Selratia.BrandAndDesign.Backend.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.BrandAndDesign.Backend.RestControllers;

[Authorize]
[ApiController]
[Route("api/v1")]
public class BackupController : ControllerBase
{
	private readonly BackupService backupService;
	private readonly ILogger<BackupController> logger;

	public BackupController(BackupService backupService, ILogger<BackupController> logger)
	{
		this.backupService = backupService;
		this.logger = logger;
	}

	[HttpGet("{platform}/backup")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[Produces("application/json")]
	public IActionResult GetBackup(string platform, CancellationToken cancellationToken = default)
	{
		// A new HttpResponseMessage starts with status 200 OK, and HttpResponseMessageResult
		// copies that status to the response.
		var httpResponseMessage = new HttpResponseMessage();
		// The callback runs only when the content is read in ExecuteResultAsync, not during this
		// action, so nothing is written before MVC executes the result.
		var pushStreamContent = new PushStreamContent((stream, httpContent, context)
				                                              => WriteContentAsync(stream, cancellationToken),
		                                              "application/json");

		httpResponseMessage.Headers.TransferEncodingChunked = true;
		httpResponseMessage.Content = pushStreamContent;

		return new HttpResponseMessageResult(httpResponseMessage);
	}

	[HttpGet("{platform}/backuppart")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[Produces("application/json")]
	public IActionResult GetBackupPart(string platform, string partName,
	                                   CancellationToken cancellationToken = default)
	{
		var httpResponseMessage = new HttpResponseMessage();
		// partName is not in the route template, so it binds from the query string and is handed
		// unchanged to WriteBackupDataPart.
		var pushStreamContent = new PushStreamContent((stream, httpContent, context)
				                                              => WriteContentPart(stream, partName,
				                                                                  cancellationToken),
		                                              "application/json");

		httpResponseMessage.Headers.TransferEncodingChunked = true;
		httpResponseMessage.Content = pushStreamContent;

		return new HttpResponseMessageResult(httpResponseMessage);
	}

	[HttpGet("{platform}/backupparts")]
	[ProducesResponseType(200)]
	[ProducesResponseType(401)]
	[ProducesResponseType(500)]
	[Produces("application/json")]
	public async Task<IList<string>> GetBackupParts(string platform, CancellationToken cancellationToken = default)
	{
		if (logger.IsEnabled(LogLevel.Debug))
		{
			logger.LogDebug("GetBackupParts()");
		}

		var backupParts = await backupService.GetBackupParts(cancellationToken);
		return backupParts;
	}

	private async Task WriteContentAsync(Stream stream, CancellationToken cancellationToken)
	{
		try
		{
			// WriteBackupData is called synchronously, so this method does not yield until the
			// whole backup has been written.
			backupService.WriteBackupData(stream);
		}
		catch (Exception ex)
		{
			// The exception is logged here and rethrown unchanged after the finally block has
			// closed the stream.
			logger.LogError(ex, "WriteBackupData exception");
			throw;
		}
		finally
		{
			// Flush and dispose run even on failure, because closing the stream is what tells
			// PushStreamContent that the content is complete.
			await stream.FlushAsync(cancellationToken);
			await stream.DisposeAsync();
		}
	}

	private async Task WriteContentPart(Stream stream, string partname, CancellationToken cancellationToken)
	{
		try
		{
			backupService.WriteBackupDataPart(stream, partname);
		}
		catch (Exception ex)
		{
			// Unlike WriteContentAsync, the failure is not logged and is rethrown as a new
			// Exception that carries only the original message.
			throw new Exception(ex.Message);
		}
		finally
		{
			await stream.FlushAsync(cancellationToken);
			await stream.DisposeAsync();
		}
	}

	/// <summary>
	/// Adapts an HttpResponseMessage to MVC by copying its status code and content body into the
	/// ASP.NET Core response.
	/// </summary>
	private class HttpResponseMessageResult : IActionResult
	{
		private readonly HttpResponseMessage responseMessage;

		public HttpResponseMessageResult(HttpResponseMessage responseMessage)
		{
			this.responseMessage = responseMessage ?? throw new Exception("response message is null");
		}

		public async Task ExecuteResultAsync(ActionContext context)
		{
			context.HttpContext.Response.StatusCode = (int)responseMessage.StatusCode;

			// Reading the content invokes the PushStreamContent callback, which produces the data
			// copied below.
			Stream stream = await responseMessage.Content.ReadAsStreamAsync();
			try
			{
				await stream.CopyToAsync(context.HttpContext.Response.Body);
				// Flushing the response body pushes the copied bytes to the client before the
				// content stream is disposed.
				await context.HttpContext.Response.Body.FlushAsync();
			}
			finally
			{
				if (stream != null)
				{
					await stream.DisposeAsync();
				}
			}
		}
	}
}
