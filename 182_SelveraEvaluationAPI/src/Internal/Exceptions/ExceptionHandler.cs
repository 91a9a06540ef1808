/*
 * Turns any exception escaping a request into an RFC 9110 problem JSON response. A DomainException
 * supplies its own status, message, error code and extra data. Any other exception becomes a 500
 * with the generic error definition and is logged with the method and path.
 */
using Selvera.Evaluation.Common.Exceptions;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Selvera.Evaluation.API.Internal.Exceptions;

internal sealed class ExceptionHandler(ILogger<ExceptionHandler> logger) : IExceptionHandler
{
    private readonly ILogger<ExceptionHandler> _logger = logger;

    public async ValueTask<bool> TryHandleAsync(
        HttpContext httpContext,
        Exception exception,
        CancellationToken cancellationToken)
    {
        // domain exception
        var (statusCode, context, errorCode, additionalData) = exception is DomainException dex
            ? ((Int32)dex.HttpResultCode, dex.Message, dex.ErrorCode, dex.AdditionalData)
            : (500, ExceptionDefinitions.GenericError.Message, ExceptionDefinitions.GenericError.Code, null);

        // Domain exceptions are expected outcomes and are not logged here.
        if (exception is not DomainException)
        {
            _logger.LogError(exception,
                "Unhandled exception on {Method} {Path}",
                httpContext.Request.Method,
                httpContext.Request.Path);
        }

        // problem response
        var problem = new ProblemDetails
        {
            Title = "Server error",
            Type = $"https://httpwg.org/specs/rfc9110.html#status.{statusCode}",
            Status = statusCode,
            Detail = context,
            Instance = httpContext.Request.Path,

        };

        // Clients read the error code and data from these extension keys. Data is null for
        // non-domain errors.
        problem.Extensions.Add("code", errorCode);
        problem.Extensions.Add("data", additionalData);

        // The status must be set before the body is written, because writing starts the response.
        httpContext.Response.StatusCode = problem.Status.Value;

        await httpContext.Response.WriteAsJsonAsync(problem, cancellationToken);
        // Returning true marks the exception handled, so no further handler runs.
        return true;
    }
}
