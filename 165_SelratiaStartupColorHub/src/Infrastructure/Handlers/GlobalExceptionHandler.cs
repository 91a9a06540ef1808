/*
 * Turns any unhandled exception into a JSON problem-details response. The exception's type picks
 * the status code, the message and an optional detail object, and the type name is added as a
 * code.
 */
using System.Diagnostics.CodeAnalysis;
using Selratia.ColorHub.Exceptions;
using Selratia.ColorHub.Controllers.RestControllers.ControllerDtos;
using Selratia.Startup.ColorHub.DTO;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Mvc;

namespace Selratia.Startup.ColorHub.Infrastructure.Handlers;

/// <summary>
/// Global Exception handler for Colorhub API
/// </summary>
[SuppressMessage("SonarQube", "S3368", Justification = "This class needs to be public to be accessible.")]
internal sealed class GlobalExceptionHandler : IExceptionHandler
{
    /// <summary>
    /// Main entry point for handling errors/exceptions. This is called when a controller API hasn't handled an exception.
    /// </summary>
    public async ValueTask<bool> TryHandleAsync(HttpContext httpContext, Exception exception, CancellationToken cancellationToken)
    {
        // Arms are tried top to bottom and the first match wins. The last arm catches everything
        // else and uses a fixed message instead of the exception's own. The object cast on the
        // first arm makes the tuple's last element an object, so the null arms fit.
        var (statusCode, message, errorType, responseDto) = exception switch
        {
            CollectionHasDuplicateShadeNamesException ce =>
                (400, ce.Message, ce.GetType().Name,
                    (object)new CollectionDuplicateShadeErrorDto(
                        "CollectionHasDuplicateShadeNames",
                        ce.CollectionId,
                        ce.ColorId,
                        ce.ShadeName,
                        ce.Message)),
            BadRequestException be =>
                (400, be.Message, be.GetType().Name, null),
            NotFoundException nfe =>
                (404, nfe.Message, nfe.GetType().Name, null),
            PwiNotAccessibleException pwie =>
                (pwie.HttpResult, pwie.Message, pwie.GetType().Name, null),
            Exception other =>
                (500, "An error occurred whilst processing your request", other.GetType().Name, null)
        };

        var problemDetails = new ProblemDetails
        {
            Title = "Server error",
            Type = GetTypeForStatusCode(statusCode),
            Status = statusCode,
            Detail = message
        };
        
        // For example, a NotFoundException yields status 404, its own message and the code
        // "NotFoundException".
        problemDetails.Extensions.Add("code", errorType);

        if (responseDto is not null)
            problemDetails.Extensions.Add("details", responseDto);

        // Status was set just above, so Value cannot be null here.
        httpContext.Response.StatusCode = problemDetails.Status.Value;
        await httpContext.Response.WriteAsJsonAsync(problemDetails, cancellationToken);

        // Returning true marks the exception as handled, so no later handler runs.
        return true;
    }

    /// <summary>
    /// Maps a status code to a reference URI for the problem Type. Codes without an entry, such as
    /// an unlisted value from PwiNotAccessibleException's HttpResult, get the general one.
    /// </summary>
    private string GetTypeForStatusCode(int statusCode)
    {
        return statusCode switch
        {
            400 => "https://tools.ietf.org/html/rfc7231#section-6.5.1",
            404 => "https://tools.ietf.org/html/rfc7231#section-6.5.4",
            409 => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.8",
            415 => "https://datatracker.ietf.org/doc/html/rfc7231#section-6.5.13",
            500 => "https://tools.ietf.org/html/rfc7231#section-6.6.1",
            _ => "https://tools.ietf.org/html/rfc7231"
        };
    }
}
